using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Data.DataValues;
using System;

using ColorExtended = iTextSharp.text.BaseColor;

namespace PritaNor.Blaise.Layout.ControlsPdf.TextMarkup
{
    /// <summary>
    /// This method takes a hyperlink element and creates a chunk out of it to which it adds an anchor and a background color
    /// </summary>
    public class PdfHyperlinkElement : PdfBaseElement<IHyperlinkElement>
    {
        /// <summary>
        /// Constructor for Blaise Hyperlinkelement
        /// </summary>
        /// <param name="element">The Hyperlinkelement for this method</param>
        /// <param name="creator">The Pdfcreator</param>
        public PdfHyperlinkElement(IHyperlinkElement element, PdfCreator creator) : base(element, creator) {}

        /// <summary>
        /// Takes the Blaise Hyperlinkelement and inserts it in a Phrase
        /// </summary>
        /// <param name="currentPhrase">The Phrase to which the hyperlinkelement will be appended</param>
        public override void AppendElement(Phrase currentPhrase)
        {
            // One chunk carries the link target, the text and the background together, so the
            // whole link text is clickable and shaded.
            Chunk c = new Chunk();

            // The background brush of the element is converted to an iTextSharp colour for the
            // chunk.
            ColorExtended background = ColorAdapter.Instance.ConvertBrush(this.Element.GetBackground());

            // SetAnchor makes the chunk a link to the element URI when the PDF is viewed.
            c.SetAnchor(Element.Uri);
            c.Append(Element.Text);
            c.SetBackground(background);
            currentPhrase.Add(c);
        }
    }
}
