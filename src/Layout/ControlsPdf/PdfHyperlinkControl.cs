/*
 * Draws a hyperlink control's text as a PDF anchor whose reference is the control's URI, so the
 * rendered text links to that address. Alignment is taken from the control when it exposes it, and
 * otherwise defaults to left and vertically centered.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using System.Drawing;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Hyperlink control in PDF.
    /// </summary>
    public class PdfHyperlinkControl : PdfBaseControl<IHyperLink>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfHyperlinkControl.
        /// </summary>
        public PdfHyperlinkControl(IHyperLink control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Override to hook onto when rendering the hypertext.
        /// </summary>
        public override void RenderText()
        {
            // Without text there is nothing to link, so nothing is drawn.
            if (Control.GetText() == null)
            {
                return;
            }

            Phrase phrase = new Phrase(TextAdapter.CreatePhrase(Control.GetText(), Control.Font, PdfCreator));

            // Setting the anchor's Reference turns the phrase into a clickable link.
            Anchor anchor = new Anchor(phrase);
            anchor.Reference = Control.URI;

            // The anchor is wrapped in a phrase because the aligned-text renderer takes a phrase.
            Phrase textToShow = new Phrase();
            textToShow.Add(anchor);

            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment verticalAlignment = VerticalAlignment.Center;

            if (Control is IHasGetHorizontalTextAlignment)
            {
                IHasGetHorizontalTextAlignment control = Control as IHasGetHorizontalTextAlignment;
                // A null alignment keeps the Left default.
                if (control.GetHorizontalTextAlignment().HasValue)
                {
                    horizontalAlignment = control.GetHorizontalTextAlignment().Value;
                }
            }

            if (Control is IHasVerticalTextAlignmentDefined)
            {
                // A false result may still have overwritten the out value, so Center is restored
                // explicitly.
                if (!(Control as IHasVerticalTextAlignmentDefined).VerticalTextAlignmentDefined(out verticalAlignment))
                {
                    verticalAlignment = VerticalAlignment.Center;
                }
            }

            TextAdapter.RenderTextAligned(
                Content,
                textToShow,
                this.BoundingBox,
                horizontalAlignment,
                verticalAlignment,
                PdfCreator.Settings.LeftToRight);
        }

        #endregion
    }
}
