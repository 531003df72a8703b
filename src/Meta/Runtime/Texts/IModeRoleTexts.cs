/*
 * Role texts that apply to one named mode.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IModeRoleTexts
    {
        string                  Mode        { get; }
        IRoleTextsCollection    RoleTexts   { get; }
    }
}
