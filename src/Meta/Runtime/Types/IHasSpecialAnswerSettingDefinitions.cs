/*
 * Implemented by types that carry special answer setting definitions.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IHasSpecialAnswerSettingDefinitions
    {
        ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions { get; }
    }
}
