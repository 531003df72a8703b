/*
 * Lookup control contract in the DataEntryXml.N201603 namespace, built on InputControl201603. It
 * adds serialized watermark text and font, and its Kind is fixed and read-only.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    [DataContract(Namespace = DataEntryXml.N201603)]
    public class LookupControl201603 : InputControl201603, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// Get-only with no DataMember here, so Kind always comes from the getter.
        /// </summary>
        public override ControlKind201603 Kind
        {
            get { return ControlKind201603.LookupControl; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
