namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2014/12 version of DateControl
	///</summary>
	///<version>2015/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2015/06")]
	public class DateControl8 : BorderInputControl8, IDateControl, IDateControlExplicit, IHasWatermark, IHasDateControlAppearance
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind8 Kind
		{
			// Not serialized from this class; every instance reports DateControl whatever data it
			// holds, and its border settings come from the base.
			get
			{
				// Uses ControlKind8, the enumeration the BorderInputControl8 base declares for
				// Kind; the override type must match it exactly.
				return ControlKind8.DateControl;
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
		/// <version>2015/06</version>
		/// The control appearance.
		///</summary>
		[DataMember]
		public DateControlAppearance Appearance { get; set; }
	}
}
