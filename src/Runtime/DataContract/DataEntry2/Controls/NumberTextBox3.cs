/*
 * Data contract for a number text box in the 201312 namespace, built on InputControl3. It carries
 * optional watermark text and font, and it reports a fixed kind from ControlKind3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = DataEntry.DataNamespace201312)]
	public class NumberTextBox3 : InputControl3, INumberTextBoxExplicit, INumberTextBox, IHasWatermark
	{
		public override ControlKind3 Kind => ControlKind3.NumberTextBox;

		[DataMember]
		public string Watermark { get; set; }

		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
