using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Base for controls that hold child controls and decide where each child is drawn.
    /// </summary>
    public abstract class PdfBaseContainerControl<TBlaiseControl> : PdfBaseControl<TBlaiseControl>, IPdfContainerControl where TBlaiseControl : IBaseControl
    {
        protected PdfBaseContainerControl(TBlaiseControl control, PdfCreator pdfCreator) : base(control, pdfCreator) { }

        /// <summary>
        /// Renders a child control at the correct positions.
        /// This is in some cases different from the standard rendering
        /// of a control.
        /// </summary>
        /// <param name="control">The child control to render</param>
        public abstract void RenderChildControl(IPdfControl control);
    }
}
