/*
 * Role texts for one named mode, restricted to simple texts made of a single string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleModeRoleTexts
    {
        string                  Mode        { get; }
        ISimpleRoleTextsCollection   RoleTexts   { get; }
    }
}
