/*
 * A text built from a collection of text elements rather than from one string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IComposedText : IText
    {
        ITextElementCollection TextElements { get; }
    }
}
