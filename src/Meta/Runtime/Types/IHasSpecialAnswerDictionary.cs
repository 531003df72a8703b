/*
 * Implemented by objects that expose a dictionary of special answer setting collections.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IHasSpecialAnswerDictionary
    {
        ISpecialAnswerSettingCollectionDictionary SpecialAnswerDictionary { get; }
    }
}
