/*
 * Turns parsed rich text back into one string, keeping literal text as it is and writing links,
 * images, tabs, system text and shapes as square-bracket tags.
 */
using System;
using System.Linq;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public static class TextMarkupExtension
    {
        /// <summary>
        /// Flattens parsed text into a string and writes non-literal elements as bracketed tags.
        /// RichTextElements is null until the text is parsed. The foreach takes only the Paragraph
        /// elements. Element kinds not listed here add nothing.
        /// </summary>
        public static string GetPlainText(this RichText richText)
        {
            var text = string.Empty;

            // OfType throws ArgumentNullException when RichTextElements is null, so the text must
            // be parsed or deserialized before this is called.
            foreach (Paragraph paragraph in richText.RichTextElements.OfType<Paragraph>())
            {
                foreach (Run run in paragraph.Runs)
                {
                    foreach (RunElement element in run.Elements)
                    {
                        switch (element.Kind)
                        {
                            case ElementKind.Hyperlink:
                                // A link with Uri home and Text Start becomes [link
                                // uri='home']Start[/link]. Values are inserted without escaping.
                                text += String.Format("[link uri='{0}']{1}[/link]", ((HyperlinkElement)element).Uri, ((HyperlinkElement)element).Text);
                                break;
                            case ElementKind.Image:
                                text += String.Format("[image src='{0}'])", ((ImageElement)element).Source);
                                break;
                            case ElementKind.Literal:
                                text += ((LiteralText)element).Text;
                                break;
                            case ElementKind.Tab:
                                // A tab element with Count 2 becomes [tab count='2'].
                                text += String.Format("[tab count='{0}']", ((TabElement)element).Count);
                                break;
                            case ElementKind.System:
                                text += String.Format("[systemtext key='{0}']", ((SystemText)element).Key);
                                break;
                            case ElementKind.Rectangle:
                                // Shapes are written as bare tags, so their own attributes, such
                                // as a rectangle's Background, are not carried over.
                                text += string.Format("[rectangle]");
                                break;
                            case ElementKind.Ellipse:
                                text += string.Format("[ellipse]");
                                break;
                            case ElementKind.Line:
                                text += string.Format("[line]");
                                break;
                            case ElementKind.Button:
                                text += string.Format("[button]");
                                break;
                        }
                    }
                }

                // The count covers every element, tables included. When there are two or more
                // elements, a newline follows each paragraph, including the last: paragraphs A and
                // B give A, a newline, B and a newline. A single paragraph gets none.
                if (richText.RichTextElements.Count > 1)
                {
                    text += "\n";
                }
            }
            return text;
        }
    }
}
