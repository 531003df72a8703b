/*
 * Role texts for one role, where every text is a simple text made of a single string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleRoleTexts
    {
        string                  Role    { get; }
        ISimpleTextCollection   Texts   { get; }
    }
}
