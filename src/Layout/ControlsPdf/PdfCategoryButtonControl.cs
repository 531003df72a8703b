/*
 * Wraps a category button for PDF output and keeps the category given at construction. Drawing
 * uses the base control's rendering sequence unchanged.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfCategoryButtonControl : PdfBaseControl<ICategoryButton>
    {
        private readonly BaseCategory _category;

        public PdfCategoryButtonControl(ICategoryButton control, BaseCategory category, PdfCreator pdfCreator) : base(control, pdfCreator) { _category = category; }
    }
}
