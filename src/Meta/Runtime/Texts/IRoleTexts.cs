/*
 * The texts that belong to one role, which is named by a string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IRoleTexts
    {
        string              Role    { get; }
        ITextCollection     Texts   { get; }
    }
}
