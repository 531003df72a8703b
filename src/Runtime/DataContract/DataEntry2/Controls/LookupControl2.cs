/*
 * Lookup control contract in the DataEntryXml.N201309 namespace that adds serialized watermark
 * text and watermark font to InputControl2.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201309)]
    public class LookupControl2 : InputControl2, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// This override is get-only and has no DataMember attribute, so Kind always comes from the
        /// getter.
        /// </summary>
        public override ControlKind2 Kind
        {
            get { return ControlKind2.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
