/*
 * Number text box of the 201606 contract: a bordered input control with watermark text, a
 * watermark font object and a separate watermark font name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = DataEntry.DataNamespace201606)]
	public class NumberTextBox201606 : BorderInputControl201606, INumberTextBox, IHasWatermark, IHasWaterMarkFontName
	{
		/// <summary>
		/// Serialized but fixed: deserialization calls the empty setter, and the getter still
		/// returns NumberTextBox.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			get { return ControlKind201606.NumberTextBox; }
			set {  }
		}

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }

		[DataMember]
		public string WatermarkFontName { get; set; }
	}
}
