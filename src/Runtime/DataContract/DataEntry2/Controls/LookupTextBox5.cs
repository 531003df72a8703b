/*
 * Besides watermark text and font, it serializes a maximum result count and a header flag,
 * matching LookupTextBox4 member for member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Shares ControlKind4 with LookupTextBox4 but derives from InputControl5 and takes its
    /// 2014/06 namespace.
    /// </summary>
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_06)]
    public class LookupTextBox5 : InputControl5, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Stored as given with no range check, so 0 and negative values are kept.
        /// </summary>
        [DataMember]
        public int MaximumResultCount { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
