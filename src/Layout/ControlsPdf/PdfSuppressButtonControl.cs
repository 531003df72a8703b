using iTextSharp.text.pdf;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.ControlsPdf.Output;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfSuppressButtonControl: PdfFieldControl<ISuppressButton>, IHasDataField, IHasGetDataValueObject
    {
        /// <summary>
        /// The data field gives this button the same data access as other field controls; no
        /// drawing of its own is defined here.
        /// </summary>
        public PdfSuppressButtonControl(ISuppressButton control, DataField dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator) {}
    }
}
