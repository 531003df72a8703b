/*
 * Lookup control contract in the DataEntryXml.N201412 namespace that adds serialized watermark
 * text and font to InputControl7.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201412)]
    public class LookupControl7 : InputControl7, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// The kind comes from ControlKind5, and this override has neither a setter nor a
        /// DataMember.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
