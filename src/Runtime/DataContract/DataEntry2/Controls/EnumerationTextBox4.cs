namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	///<summary>
	/// Extend the 2013/12 version of EnumerationTextBox.
	///</summary>
	///<version>2014/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/03")]
	public class EnumerationTextBox4 : InputControl4 , IEnumerationTextBox , IEnumerationTextBoxExplicit , IHasWatermark
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind4 Kind
		{
			// Not serialized from this class; only the watermark members come from here, and the
			// kind follows from the type.
			get
			{
				// Uses ControlKind4, the enumeration the InputControl4 base declares for Kind; the
				// override type must match it exactly.
				return ControlKind4.EnumerationTextBox;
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
