namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// The information of a field whose texts, required state and special answers can differ by mode.
    /// </summary>
    public interface IMultiModeFieldInformation : IFieldInformation2, IHasModeRoleTexts, IHasGetIsRequired, IHasGetSpecialAnswerSettings, IHasSpecialAnswerSettingDefinitions
    {
    }
}
