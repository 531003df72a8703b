/*
 * Data contract for a number text box built on InputControl5, with watermark text and font. Its
 * fixed kind comes from ControlKind4, the enumeration NumberTextBox4 also uses.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = DataEntry.DataNamespace201403)]
	public class NumberTextBox5 : InputControl5, INumberTextBoxExplicit, INumberTextBox, IHasWatermark
	{
		public override ControlKind4 Kind => ControlKind4.NumberTextBox;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
