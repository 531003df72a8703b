/*
 * Wraps an error-text control and its DataField for PDF output. PdfFieldControl supplies the field
 * as the data value object, and this class adds only the ICalculatesTextSize declaration.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfErrorTextControl : PdfFieldControl<IErrorTextControl>, ICalculatesTextSize
    {
        #region Constructor

        public PdfErrorTextControl(IErrorTextControl control, DataField dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }

        #endregion
    }
}
