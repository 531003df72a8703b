using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Layout.ControlsPdf.TextMarkup
{
    public class PdfButtonElement : PdfBaseElement<IButtonElement>
    {
        /// <summary>
        /// Wraps the BaseFont in a FontSelector
        /// </summary>
        public FontSelector FontSelector { get; private set; }

        /// <summary>
        /// Constructor for Blaise Buttonelement
        /// </summary>
        /// <param name="element">Blaise button element</param>
        /// <param name="fontSelector">The font used for the text in the button element</param>
        /// <param name="creator">The Pdfcreator</param>
        public PdfButtonElement(IButtonElement element, FontSelector fontSelector, PdfCreator creator) : base(element, creator)
        {
            FontSelector = fontSelector;
        }

        /// <summary>
        /// Adds nothing, so a button inside formatted text leaves no text or mark in the PDF.
        /// </summary>
        public override void AppendElement(Phrase currentPhrase)
        {
            // The actual button functionality is probably not interesting to render in a PDF
        }
    }
}
