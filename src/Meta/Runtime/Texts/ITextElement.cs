
/*
 * One part of a composed text, where Structure tells whether the part is constant or variable.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ITextElement : IMetaEntityScopeItem
    {
        TextElementStructure Structure { get; }

    }
}
