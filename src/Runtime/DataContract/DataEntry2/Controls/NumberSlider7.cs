/*
 * Number slider contract in the DataEntryXml.N201412 namespace. It serializes watermark text and
 * font, label and tick intervals, orientation, tick placement, thumb size and track size. The four
 * Defined methods treat a negative value as unset, so readers can tell defaults apart from values
 * that were given.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = DataEntryXml.N201412)]
    public class NumberSlider7 : InputControl7, INumberSliderExplicit, IHasWatermark
    {
        public override ControlKind5 Kind
        {
            get { return ControlKind5.NumberSlider; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public double LabelInterval { get; set; }

        [DataMember]
        public int TicksPerInterval { get; set; }

        [DataMember]
        public Orientation Orientation { get; set; }

        [DataMember]
        public TickPlacement TickPlacement { get; set; }

        [DataMember]
        public double ThumbSize { get; set; }

        [DataMember]
        public double TrackSize { get; set; }

        /// <summary>
        /// Always writes the stored value to the out parameter and returns whether it is 0 or more.
        /// A LabelInterval of -1 returns false; 0 or 5 returns true. NaN returns false, since every
        /// comparison with it fails.
        /// </summary>
        public bool LabelIntervalDefined(out double labelInterval)
        {
            labelInterval = LabelInterval;
            return labelInterval >= 0;
        }

        /// <summary>
        /// An int check on the same rule: -1 gives false, and 0 or more gives true.
        /// </summary>
        public bool TicksPerIntervalDefined(out int ticksPerInterval)
        {
            ticksPerInterval = TicksPerInterval;
            return ticksPerInterval >= 0;
        }

        /// <summary>
        /// The out value is assigned before the test, so callers get it even on false.
        /// </summary>
        public bool ThumbSizeDefined(out double thumbSize)
        {
            thumbSize = ThumbSize;
            return thumbSize >= 0;
        }

        /// <summary>
        /// Same rule: a TrackSize below 0 counts as undefined.
        /// </summary>
        public bool TrackSizeDefined(out double trackSize)
        {
            trackSize = TrackSize;
            return trackSize >= 0;
        }
    }
}
