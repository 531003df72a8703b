using ReferenceClass = PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Reference is redeclared with "new", so this member hides the reference inherited through
    /// IBaseControl for callers typed as this interface.
    /// </summary>
    public interface ISpecialAnswerControl : PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBackgroundDefined
    {

        /// <summary>
        /// <para>
        /// The name of the special answer to use. <br />
        /// This property is read/write.
        /// </para> <de>
        /// <para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        new ReferenceClass Reference
        {
            // The setter must reject or avoid null, because the value is documented as never null.
            get;
            set;
        }

    }

}
