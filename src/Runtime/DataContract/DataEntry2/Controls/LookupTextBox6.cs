/*
 * Lookup text box contract in the DataEntryXml.N201409 namespace. It adds serialized watermark
 * text and font, a result limit and a header flag to InputControl6.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201409)]
    public class LookupTextBox6 : InputControl6, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        /// <summary>
        /// Uses ControlKind4 even though the base is InputControl6; the override is get-only.
        /// </summary>
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
