/*
 * Data contract for a number text box built on the bordered input control of the 201511 contract.
 * It adds watermark text and font, and the type fixes its control kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;

	[DataContract(Namespace = DataEntry.DataNamespace20151101)]
	public class NumberTextBox201511 : BorderInputControl201511, INumberTextBoxExplicit, IHasWatermark
	{
		public override ControlKind201511 Kind => ControlKind201511.NumberTextBox;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
