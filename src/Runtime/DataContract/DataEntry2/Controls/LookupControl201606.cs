/*
 * Lookup control contract in the DataEntryXml.N201606 namespace. It implements ILookupControl and
 * carries the watermark font twice: as a FontInfo and as a plain font name.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201606)]
    public class LookupControl201606 : InputControl201606, ILookupControl, IHasWatermark, IHasWaterMarkFontName
    {
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.LookupControl; }
            // Empty so the serializer can assign the DataMember on read without changing Kind.
            set { }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// A font given by name, kept next to WatermarkFont rather than replacing it.
        /// </summary>
        [DataMember]
        public string WatermarkFontName { get; set; }
    }
}
