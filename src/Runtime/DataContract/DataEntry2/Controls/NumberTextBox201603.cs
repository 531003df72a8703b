/*
 * Data contract for a number text box built on the bordered input control of the 201603 contract.
 * It adds watermark text and font, and the type fixes its control kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;

	[DataContract(Namespace = DataEntry.DataNamespace201603)]
	public class NumberTextBox201603 : BorderInputControl201603, INumberTextBoxExplicit, IHasWatermark
	{
		public override ControlKind201603 Kind => ControlKind201603.NumberTextBox;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
