namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Basic value-pair for string based combo boxes
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class StringItem : IStringItem
    {
        #region Member Variables

        /// <summary>
        /// Gets or sets the name/key of the string item
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text of the string item
        /// </summary>
        [DataMember]
        public string Text { get; set; }
        #endregion
    }
}
