/*
 * The texts for one category, identified by its code and name, made of plain texts and role texts.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ICategoryTexts
    {
        int                 Code        { get; }
        string              Name        { get; }
        ITextCollection     Texts       { get; }
        IRoleTextsCollection RoleTexts  { get; }
    }
}
