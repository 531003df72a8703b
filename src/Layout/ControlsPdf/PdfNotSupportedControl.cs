using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Not supported the control will not be rendered.
    /// </summary>
    public class PdfNotSupportedControl : PdfBaseControl<IBaseControl>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfNotSupportedControl.
        /// </summary>
        public PdfNotSupportedControl(IBaseControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// A not supported control renders nothing.
        /// </summary>
        /// <param name="callEventHandlers">
        /// Should the eventhandlers for this rendering be called?
        /// </param>
        public override void Render(bool callEventHandlers = true)
        {
            // nothing to do
        }

        #endregion
    }
}
