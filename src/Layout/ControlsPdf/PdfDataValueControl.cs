/*
 * Base for PDF controls that show a data value: the value source is fixed when the control is
 * built and is returned whenever GetDataValueObject is called.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.ControlsPdf.Output;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public abstract class PdfDataValueControl<TBlaiseControl> : PdfGetDataValueControl<TBlaiseControl>, IHasGetDataValueObject
        where TBlaiseControl : IBaseControl
    {
        protected PdfDataValueControl(TBlaiseControl control, IDataValueObject dataValueObject, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
            // The private setter means only this constructor assigns the value; a null passed here
            // is stored and returned as is.
            DataValueObject = dataValueObject;
        }

        /// <summary>
        /// Gets the data value object used to render the Control.
        /// </summary>
        public IDataValueObject DataValueObject { get; private set; }

        /// <summary>
        /// Returns the object stored at construction instead of computing one.
        /// </summary>
        public override IDataValueObject GetDataValueObject()
        {
            return DataValueObject;
        }
    }
}
