namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Name identifies the answer category compared with an instrument item, so it must stay
    /// non-null.
    /// </summary>
    public interface IStringItem
    {

        /// <summary>
        /// <para>
        /// The name of the answercategory expression to be used for comparison with an instrument's answereable item. <br />
        /// This property is read/write.
        /// </para> <de>
        /// <para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        string Name
        {
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// The text to be displayed in a <see cref="PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IButton"/> or <see cref="PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ILabel"/>. <br />
        /// This property is read/write.
        /// </para></de>
        string Text
        {
            // Text has no stated null rule, unlike Name.
            get;
            set;
        }

    }

}
