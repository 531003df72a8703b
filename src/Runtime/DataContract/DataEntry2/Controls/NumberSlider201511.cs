/*
 * Describes a number slider control as a data contract: it holds the watermark, the label
 * interval, the tick count and placement, the orientation, and the thumb and track sizes, and it
 * reports a fixed control kind. Each ...Defined method treats a negative stored value as "not
 * set". A reader makes one call to get both the value and whether it applies.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	using Orientation = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Orientation;

	[DataContract(Namespace = DataEntry.DataNamespace20151101)]
	public class NumberSlider201511 : InputControl201511, INumberSliderExplicit, IHasWatermark
	{
		public override ControlKind201511 Kind => ControlKind201511.NumberSlider;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public Common.LayoutFormatInfo.FontInfo WatermarkFont { get; set; }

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

		public bool LabelIntervalDefined(out double labelInterval)
		{
			// The value is handed out whatever it is. Only the sign decides the result: -1 gives
			// false, while 0 and 2.5 give true. NaN also gives false, because every comparison
			// with NaN is false.
			labelInterval = LabelInterval;
			return labelInterval >= 0;
		}

		public bool TicksPerIntervalDefined(out int ticksPerInterval)
		{
			ticksPerInterval = TicksPerInterval;
			return ticksPerInterval >= 0;
		}

		public bool ThumbSizeDefined(out double thumbSize)
		{
			thumbSize = ThumbSize;
			return thumbSize >= 0;
		}

		public bool TrackSizeDefined(out double trackSize)
		{
			trackSize = TrackSize;
			return trackSize >= 0;
		}
	}
}
