using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfVideoControl : PdfBaseControl<IVideoControl>
    {
        public PdfVideoControl(IVideoControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator) {}

        /// <summary>
        /// Raises the start and complete events itself when asked to and calls the base with false, so each event
        /// fires only once per render.
        /// </summary>
        public override void Render(bool callEventHandlers = true)
        {
            var renderEvents = new RenderEventArgs();
            if (callEventHandlers)
                OnRenderStart(renderEvents);

            base.Render(false);
            Content.SaveState();

            var ca = new PdfGState();

            Content.RestoreState();
            if (callEventHandlers)
                OnRenderComplete(renderEvents);
        }
    }
}
