using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// CheckName links this button to one check and must never be null.
    /// </summary>
    public interface ISuppressButton : IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasTextMarginDefined, IHasBaseFieldReference, IHasGetHorizontalTextAlignment
    {

        /// <summary>
        /// <para>
        /// Gets or sets the check to which this control is on-the-record. <br />
        /// This property is read/write.
        /// </para> <de><para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        string CheckName
        {
            // Implementers must allow assignment, since the property is declared read/write.
            get;
            set;
        }

    }

}
