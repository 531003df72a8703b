/*
 * Data contract for a number text box in the 201506 namespace, built on the bordered
 * BorderInputControl8. It adds watermark text and font and reports a fixed ControlKind8 kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = DataEntry.DataNamespace201506)]
	public class NumberTextBox8 : BorderInputControl8, INumberTextBoxExplicit, INumberTextBox, IHasWatermark
	{
		public override ControlKind8 Kind => ControlKind8.NumberTextBox;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
