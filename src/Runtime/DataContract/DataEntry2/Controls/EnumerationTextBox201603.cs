namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	///<summary>
	/// Extend the 2015/06 version of EnumerationTextBox.
	///</summary>
	///<version>2016/03</version>
	[DataContract(Namespace="http://www.datacollection.example/dataentry/2016/03")]
	public class EnumerationTextBox201603 : BorderInputControl201603, IEnumerationTextBox, IEnumerationTextBoxExplicit, IHasWatermark
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind201603 Kind
		{
			// Not serialized from this class; the border settings come from the base, and the kind
			// follows from the type.
			get
			{
				// Uses ControlKind201603, the enumeration the BorderInputControl201603 base
				// declares for Kind; the override type must match it exactly.
				return ControlKind201603.EnumerationTextBox;
			}
		}

		///<summary>
		/// Gets or sets the watermark.
		///</summary>
		/// <value>
		/// The watermark.
		/// </value>
		[DataMember]
		public String Watermark { get; set; }

		///<summary>
		/// Gets or sets the watermark font.
		///</summary>
		/// <value>
		/// The watermark font.
		/// </value>
		[DataMember]
		public FontInfo WatermarkFont { get; set; }
	}
}
