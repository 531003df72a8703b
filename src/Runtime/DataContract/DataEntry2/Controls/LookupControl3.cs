/*
 * Lookup control contract in the DataEntryXml.N201312 namespace that adds serialized watermark
 * text and font to InputControl3.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201312)]
    public class LookupControl3 : InputControl3, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// Read-only with no DataMember on this override, so Kind always returns LookupControl.
        /// </summary>
        public override ControlKind3 Kind
        {
            get { return ControlKind3.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
