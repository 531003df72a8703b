using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Number slider in the N201403 namespace that adds watermark text and font.
    /// </summary>
    [DataContract(Namespace = DataEntryXml.N201403)]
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
