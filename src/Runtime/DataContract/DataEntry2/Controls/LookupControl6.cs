/*
 * Lookup control contract in the DataEntryXml.N201409 namespace that adds serialized watermark
 * text and font to InputControl6.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201409)]
    public class LookupControl6 : InputControl6, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// Uses ControlKind4 even though the base is InputControl6; the override is get-only.
        /// </summary>
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
