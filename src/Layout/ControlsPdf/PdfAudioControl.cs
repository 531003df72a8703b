/*
 * Renders an audio control on the PDF by running the base drawing sequence and raising the render
 * events itself.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfAudioControl : PdfBaseControl<IAudioControl>
    {
        public PdfAudioControl(IAudioControl control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
        }

        public override void Render(bool callEventHandlers = true)
        {
            var renderArgs = new RenderEventArgs();
            if (callEventHandlers)
                OnRenderStart(renderArgs);

            // Passing false stops the base from raising RenderStart and RenderComplete, so each is
            // raised once, by this method, around the drawing.
            base.Render(false);

            Content.SaveState();
            Content.RestoreState();

            if (callEventHandlers)
                OnRenderComplete(renderArgs);
        }
    }
}
