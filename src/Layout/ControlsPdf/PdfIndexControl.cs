using System;

using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Events;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Index Control in PDF.
    /// </summary>
    public class PdfIndexControl : PdfBaseControl<IIndexControl>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfIndexControl.
        /// </summary>
        public PdfIndexControl(IIndexControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion
    }
}
