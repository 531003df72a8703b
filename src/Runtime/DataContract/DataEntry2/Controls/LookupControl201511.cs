/*
 * Lookup control contract in the DataEntryXml.N201511 namespace, built on InputControl201511. It
 * serializes watermark text and watermark font, and its Kind is read-only and fixed by the type.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = DataEntryXml.N201511)]
    public class LookupControl201511 : InputControl201511, ILookupControlExplicit, IHasWatermark
    {
        public override ControlKind201511 Kind
        {
            get { return ControlKind201511.LookupControl; }
        }

        /// <summary>
        /// The text and its FontInfo are separate members, so either one can be set without the
        /// other.
        /// </summary>
        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
