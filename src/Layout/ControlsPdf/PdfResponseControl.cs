/*
 * A PDF response control that adds nothing to its field base; it only passes the control and its
 * DataField on to PdfFieldControl.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfResponseControl : PdfFieldControl<IResponseControl>
    {
        #region Constructor 

        public PdfResponseControl(IResponseControl control, DataField dataField, PdfCreator pdfCreator) : base(control, dataField, pdfCreator)
        {
        }
        
        #endregion
    }
}
