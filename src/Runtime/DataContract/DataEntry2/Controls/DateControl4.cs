namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2013/12 version of DateControl
	///</summary>
	///<version>2014/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/03")]
	public class DateControl4 : InputControl4, IDateControl, IDateControlExplicit, IHasWatermark, IHasDateControlAppearance
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind4 Kind
		{
			// Not serialized from this class; the DateControl kind is implied by the contract type
			// that is read or written.
			get
			{
				// Constant from ControlKind4, the enumeration matching the InputControl4 base
				// property being overridden.
				return ControlKind4.DateControl;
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

		///<summary>
		/// <version>2013/12</version>
		/// The control appearance.
		///</summary>
		[DataMember]
		public DateControlAppearance Appearance { get; set; }
	}
}
