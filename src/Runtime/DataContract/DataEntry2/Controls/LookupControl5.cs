using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Shares ControlKind4 with LookupControl4 but derives from InputControl5 and takes its
    /// 2014/06 namespace.
    /// </summary>
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_06)]
    public class LookupControl5 : InputControl5, ILookupControlExplicit, IHasWatermark
    {
        /// <summary>
        /// Kind is computed only and does not appear in the serialized data.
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
