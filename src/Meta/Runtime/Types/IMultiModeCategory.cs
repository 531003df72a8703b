/*
 * A category that also holds simple role texts per mode.
 */
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IMultiModeCategory : ICategory
    {
        ISimpleModeRoleTextsCollection     ModeRoleTexts     { get; }
    }
}
