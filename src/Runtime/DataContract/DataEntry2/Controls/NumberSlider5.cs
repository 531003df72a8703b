using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Number slider in the 2014/06 namespace of InputControl5 that adds watermark text and font.
    /// </summary>
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_06)]
    public class NumberSlider5 : InputControl5, IHasWatermark
    {
        public override ControlKind4 Kind
        {
            get { return ControlKind4.NumberSlider; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
