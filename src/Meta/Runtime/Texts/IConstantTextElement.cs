
/*
 * A text element that holds fixed text as a string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IConstantTextElement : ITextElement, IMetaEntityScopeItem
    {
        string Text { get; }
    }
}
