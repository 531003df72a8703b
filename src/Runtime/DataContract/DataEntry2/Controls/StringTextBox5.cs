namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Full StringTextBox control, with all text type, display and other related properties
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class StringTextBox5 : InputControl5, IStringTextBoxExplicit, IHasWatermark, IHasPasswordChar
    {
        /// <summary>
        /// Gets controlKind.
        /// </summary>
        public override ControlKind4 Kind
        {
            // The kind reuses ControlKind4, since this format adds no new kind. Its own contract
            // namespace keeps it apart from StringTextBox4 in stored layouts.
            get { return ControlKind4.StringTextBox; }
        }

        /// <summary>
        /// Gets or sets the watermark - used till the first input is given
        /// </summary>
        [DataMember]
        public string Watermark { get; set; }

        /// <summary>
        /// Gets or sets the font used for watermark text
        /// </summary>
        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Gets or sets the password character, to be specified if the input should use monospaced passwordchars (ie '*' ')
        /// </summary>
        [DataMember]
        public string PasswordChar { get; set; }
    }
}
