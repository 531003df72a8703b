/*
 * Holds the same number slider settings as data-contract members under the 201603 namespace, with
 * a fixed control kind. There are no ...Defined helpers, so callers get only the raw values,
 * negative ones included.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = DataEntry.DataNamespace201603)]
	public class NumberSlider201603 : InputControl201603, INumberSliderExplicit, IHasWatermark
	{
		public override ControlKind201603 Kind => ControlKind201603.NumberSlider;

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
	}
}
