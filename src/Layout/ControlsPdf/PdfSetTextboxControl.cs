/*
 * A PDF set text box whose drawing, sizing and value handling all come from PdfDataValueControl,
 * which receives the control and its data value object.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfSetTextboxControl  : PdfDataValueControl<ISetTextBox>
    {
        public PdfSetTextboxControl(ISetTextBox control, IDataValueObject dataField, PdfCreator pdfCreator) : base(control, dataField, pdfCreator)
        {
        }
        }
}
