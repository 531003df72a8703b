/*
 * Wraps a bindable button for PDF output. Drawing uses the base control's sequence unchanged, and
 * the parallel information given at construction is exposed through ParallelInfo.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfBindableButtonControl : PdfBaseControl<IBindableButton>
    {
        public PdfBindableButtonControl(IBindableButton control, ParallelInfo parallelInfo, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            ParallelInfo = parallelInfo;
        }

        public ParallelInfo ParallelInfo { get; set; }
    }
}
