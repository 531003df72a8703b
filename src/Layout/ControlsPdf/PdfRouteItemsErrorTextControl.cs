/*
 * A PDF control for route-items error text; all of its drawing and sizing come from
 * PdfBaseControl.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfRouteItemsErrorTextControl : PdfBaseControl<IRouteItemsErrorText>
    {
        #region Constructors

        public PdfRouteItemsErrorTextControl(IRouteItemsErrorText control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
        }
        #endregion
    }
}
