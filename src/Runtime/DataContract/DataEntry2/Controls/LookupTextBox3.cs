/*
 * Lookup text box contract in the DataEntryXml.N201312 namespace that adds serialized watermark
 * text and font to InputControl3.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201312)]
    public class LookupTextBox3 : InputControl3, ILookupTextBoxExplicit, IHasWatermark
    {
        /// <summary>
        /// Get-only with no DataMember attribute here, so Kind always comes from the getter.
        /// </summary>
        public override ControlKind3 Kind
        {
            get { return ControlKind3.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
