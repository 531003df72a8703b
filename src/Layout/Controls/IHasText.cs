/*
 * Controls with rich text, which also expose a font name.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    public interface IHasText : IHasFont
    {
        RichTextProperty Text { get; }
    }
}
