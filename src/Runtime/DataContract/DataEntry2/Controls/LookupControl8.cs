/*
 * Lookup control contract in the DataEntryXml.N201506 namespace that adds serialized watermark
 * text and font to InputControl8.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201506)]
    public class LookupControl8 : InputControl8, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// Get-only with no DataMember attribute here, so Kind always comes from the getter.
        /// </summary>
        public override ControlKind8 Kind
        {
            get { return ControlKind8.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
