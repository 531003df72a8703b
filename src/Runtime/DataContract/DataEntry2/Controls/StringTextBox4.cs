namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Full StringTextBox control, with all text type, display and other related properties.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class StringTextBox4 : InputControl4, IStringTextBoxExplicit, IHasWatermark, IHasPasswordChar
    {
        #region Public Properties

        /// <summary>
        /// Gets control kind of StringTextBox4.
        /// </summary>
        public override ControlKind4 Kind
        {
            // The kind is fixed per class and not serialized. This format keeps the same members
            // as StringTextBox3 under a new namespace, so both stored forms stay readable.
            get { return ControlKind4.StringTextBox; }
        }

        /// <summary>
        /// Gets or sets the watermark - used till the first input is given.
        /// </summary>
        [DataMember]
        public string Watermark { get; set; }

        /// <summary>
        /// Gets or sets the font used for watermark text.
        /// </summary>
        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Gets or sets the password character, to be specified if the input should use monospaced passwordchars (ie '*' ).
        /// </summary>
        [DataMember]
        public string PasswordChar { get; set; }
        #endregion
    }
}
