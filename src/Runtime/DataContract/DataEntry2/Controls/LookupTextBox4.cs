/*
 * Lookup text box contract in the DataEntryXml.N201403 namespace. It adds serialized watermark
 * text and font, a maximum result count and a header flag to InputControl4.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201403)]
    public class LookupTextBox4 : InputControl4, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// No range check here, so any int, including 0 or a negative one, is kept.
        /// </summary>
        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
