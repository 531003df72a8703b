/*
 * Base for PDF forms of text markup elements. Each one holds its source element and the PDF
 * creator, both set once in the constructor, and subclasses add their output to a phrase that is
 * being built.
 */
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Layout.ControlsPdf.TextMarkup
{
    public abstract class PdfBaseElement<TBlaiseMarkupElement>
    {
        public TBlaiseMarkupElement Element { get; private set; }
        public PdfCreator PdfCreator { get; private set; }

        protected PdfBaseElement(TBlaiseMarkupElement element, PdfCreator creator)
        {
            Element = element;
            PdfCreator = creator;
        }

        /// <summary>
        /// Each subclass adds its content to the given phrase, or adds nothing when the element has
        /// nothing to show in a PDF.
        /// </summary>
        public abstract void AppendElement(Phrase currentPhrase);
    }
}
