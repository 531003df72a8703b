/*
 * Two abstract bases for PDF controls that supply a data value object: PdfGetDataValueControl
 * declares GetDataValueObject, and PdfFieldControl implements it by returning the DataField given
 * to its constructor.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public abstract class PdfFieldControl<TBlaiseControl> : PdfGetDataValueControl<TBlaiseControl>, IHasDataField
        where TBlaiseControl : IBaseControl
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor; a null field makes GetDataValueObject return null.
        /// </summary>
        public DataField Field { get; private set; }

        #endregion

        #region Constructor

        protected PdfFieldControl(TBlaiseControl control, DataField dataField, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
            Field = dataField;
        }

        #endregion

        public override IDataValueObject GetDataValueObject()
        {
            return Field;
        }
    }

    public abstract class PdfGetDataValueControl<TBlaiseControl> : PdfBaseControl<TBlaiseControl>,
        IHasGetDataValueObject
        where TBlaiseControl : IBaseControl
    {
        protected PdfGetDataValueControl(TBlaiseControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        /// <summary>
        /// Each subclass decides where its data value comes from.
        /// </summary>
        public abstract IDataValueObject GetDataValueObject();
    }
}
