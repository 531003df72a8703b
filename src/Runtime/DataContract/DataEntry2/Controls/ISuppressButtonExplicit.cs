using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using BaseEngineDataContractControlsThickness = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness;

    /// <summary>
    /// This interface lists ISuppressButton's bases again and adds the explicit forms, so one
    /// implementer satisfies both contracts.
    /// </summary>
    public interface ISuppressButtonExplicit : ISuppressButton, IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasTextMarginDefined, IHasBaseFieldReference, IHasGetHorizontalTextAlignment, IErrorControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase
    {

        /// <summary>
        /// <para>
        /// The margin between the size of the button and the drawn text on the button. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        new BaseEngineDataContractControlsThickness TextMargin
        {
            // The "new" TextMargin hides the one from IHasTextMarginDefined; through this
            // interface the margin is writable.
            get;
            set;
        }

    }

}
