using System;
using System.Linq;
using System.Text;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using iTextSharp.text;
using System.Drawing;
using Rectangle = iTextSharp.text.Rectangle;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Lookup control in PDF.
    /// </summary>
    public class PdfLookupControl : PdfFieldControl<ILookupControl>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfLookupControl.
        /// </summary>
        public PdfLookupControl(ILookupControl control, DataField dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Get the size of the selected text, or the size of the base class when there is none.
        /// </summary>
        /// <returns></returns>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            // The base size is kept when there is no field or no text; otherwise it is replaced by
            // the text size, not added to it.
            SizeF containingTextSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            string selectedText = SelectedText;

            if ((Field != null) && (!String.IsNullOrEmpty(selectedText)))
            {
                containingTextSize = 
                    TextAdapter.CalculateTextDimensions(Content, selectedText, Control.Font);
                
                //padding
                containingTextSize.Width += 5;
            }

            return containingTextSize;
        }

        /// <summary>
        /// Gets the text of the selected answer to be shown on output.
        /// </summary>
        public virtual string SelectedText
        {
            get
            {
                if (Field == null)
                {
                    return String.Empty;
                }

                // May return null or empty when the field holds no value; callers check with
                // IsNullOrEmpty.
                return Field.StringValue;
            }
        }

        /// <summary>
        /// Render the selected text to the output.
        /// </summary>
        public override bool RenderUserValue()
        {
            bool rendered = false;

            string selectedText = SelectedText;

            if ((Field != null) && (!String.IsNullOrEmpty(selectedText) ))
            {
                Phrase textToShow = new Phrase(selectedText, FontAdapter.Convert(Control.Font));

                // Text goes into the inner input rectangle derived from the bounding box, not the
                // full box, and is always left aligned and vertically centred.
                Rectangle borderRectangle = TextAdapter.GetInputTextRectangle(this.BoundingBox);

                TextAdapter.RenderTextAligned(Content, textToShow, borderRectangle, HorizontalAlignment.Left, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);

                rendered = true;
            }

            return rendered;
        }

        #endregion
    }
}
