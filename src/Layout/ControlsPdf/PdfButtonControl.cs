/*
 * Wraps a button for PDF output, drawing it entirely through the base control's background, border
 * and text sequence.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfButtonControl : PdfBaseControl<IButton>
    {
        public PdfButtonControl(IButton control, PdfCreator pdfCreator) : base(control, pdfCreator) { }
    }
}
