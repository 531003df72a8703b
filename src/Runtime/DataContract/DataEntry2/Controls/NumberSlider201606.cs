/*
 * Carries the number slider settings of the 201606 contract. Beside the watermark font object it
 * adds a separate watermark font name. Every setting is serialized under the 201606 namespace.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = DataEntry.DataNamespace201606)]
	public class NumberSlider201606 : InputControl201606, INumberSlider, IHasWatermark, IHasWaterMarkFontName
	{
		/// <summary>
		/// Kind is serialized but fixed. The getter always yields NumberSlider, and the empty
		/// setter lets deserialization assign it without changing it.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind 
		{
			get { return ControlKind201606.NumberSlider; }
			set {  }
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

		[DataMember]
		public string WatermarkFontName { get; set; }
	}
}
