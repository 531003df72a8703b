/*
 * Category texts that add separate role texts for each mode.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IMultiModeCategoryTexts : ICategoryTexts
    {
        IModeRoleTextsCollection    ModeRoleTexts   { get; }
    }
}
