using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// API returning the elements that comprise rich text.
    /// </summary>
	public enum ElementKind
	{
		Literal,
		System,
		Tab,
		Image,
		Hyperlink,
		Rectangle,
		Ellipse,
		Line,
		Button,
		Audio,
		Video,
		Bold, Italic, Group, LineBreak, LineBreakElement, Paragraphelement, Span, VariableDescription,
		TextValue,
	}

    /// <summary>
    /// API returning a collection of RichTextElements comprising rich text.
    /// 
    /// </summary>
    public interface IRichText
    {
        /// <summary>
        /// Original marked up text 
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Shows whether Parse has already run on the current Text.
        /// </summary>
        bool IsParsed { get; }

        void Parse(Parser parser, IEnumerable<string> fontNames, HorizontalAlignment alignment);

        /// <summary>
        /// process rich text
        /// </summary>
        IList<RichTextElement> RichTextElements { get; }

        /// <summary>
        /// The largest tab count of any paragraph in the parsed text.
        /// </summary>
        int MaxTabCount { get; }

        bool IsSimpleText { get; }
    }
}
