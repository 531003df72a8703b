/*
 * A text whose content is a single string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleText : IText
    {
        string Text { get; }
    }
}
