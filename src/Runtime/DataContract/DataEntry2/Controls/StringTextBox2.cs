namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Full StringTextBox control, with all text type, display and other related properties
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class StringTextBox2 : InputControl2, IStringTextBoxExplicit, IHasWatermark
    {
        /// <summary>
        /// Gets controlKind.
        /// </summary>
        public override ControlKind2 Kind
        {
            // Getter only, with no DataMember, so the kind follows from the contract type and is
            // always StringTextBox. The watermark members below were added in this format, so
            // older layouts read them back as null.
            get { return ControlKind2.StringTextBox; }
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
    }
}
