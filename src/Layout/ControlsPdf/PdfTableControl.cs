using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Output;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfTableControl : PdfBaseControl<ITableControl>
    {
        /// <summary>
        /// Adds no drawing of its own, so a table renders exactly as the base control does.
        /// </summary>
        public PdfTableControl(ITableControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator) {}
    }
}
