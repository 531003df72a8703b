using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <version>2013/09</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/09")]
	public class EnumerationTextBox : InputControl2, IEnumerationTextBox, IEnumerationTextBoxExplicit, IHasWatermark
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind2 Kind
		{
			// Not serialized from this class; the type alone fixes the kind as EnumerationTextBox.
			get
			{
				// Uses ControlKind2, the enumeration the InputControl2 base declares for Kind; the
				// override type must match it exactly.
				return ControlKind2.EnumerationTextBox;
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
