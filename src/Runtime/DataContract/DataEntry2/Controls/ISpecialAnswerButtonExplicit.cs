/*
 * Declares the explicit contract for a special-answer button, which joins the button, text,
 * border, background and alignment interfaces it inherits and adds read/write access to the text
 * margin as a Thickness value.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using BaseEngineDataContractControlsThickness = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness;

    /// <summary>
    /// Because TextMargin is declared with new, it hides any same-named member inherited from the
    /// base interfaces when accessed through this type.
    /// </summary>
    public interface ISpecialAnswerButtonExplicit : ISpecialAnswerButton, ISpecialAnswerControl, IBaseControl, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBackgroundDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseButton, IHasBorderColorDefined, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetHorizontalTextAlignment, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ISpecialAnswerControlExplicit, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetBackground, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBorderColor, IHasHorizontalTextAlignmentBase
    {

        /// <summary>
        /// <para>
        /// The margin between the size of the button and the drawn text on the button. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        new BaseEngineDataContractControlsThickness TextMargin
        {
            // Implementers must provide both accessors, so the margin can be both read and changed
            // through this interface.
            get;
            set;
        }

    }

}
