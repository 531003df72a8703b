using PritaNor.Blaise.Layout.TextMarkup;

namespace PritaNor.Blaise.Layout.Controls.Common
{
    /// <summary>
    /// A top-level element of rich text: a paragraph or a table.
    /// </summary>
    public interface IRichTextElement
    {
        ElementKind Kind { get; }
    }
}
