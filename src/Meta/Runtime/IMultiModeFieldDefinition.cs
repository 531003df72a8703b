namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// The definition of a field whose required state and special answers can differ by mode.
    /// </summary>
    public interface IMultiModeFieldDefinition : IFieldDefinition2, IHasGetIsRequired, IHasGetSpecialAnswerSettings, IHasSpecialAnswerSettingDefinitions
    {
    }
}
