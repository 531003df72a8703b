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
	///<version>2016/03</version>
	[DataContract(Namespace="http://www.datacollection.example/dataentry/2016/03")]
	public class DateControl201603 : BorderInputControl201603, IDateControl, IDateControlExplicit, IHasWatermark, IHasDateControlAppearance
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind201603 Kind
		{
			// Not serialized from this class; every instance reports DateControl, and the reader
			// learns the kind from the 2016/03 contract type.
			get
			{
				// Uses ControlKind201603, the enumeration the BorderInputControl201603 base
				// declares for Kind; the override type must match it exactly.
				return ControlKind201603.DateControl;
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
		/// <version>2016/03</version>
		/// The control appearance.
		///</summary>
		[DataMember]
		public DateControlAppearance Appearance { get; set; }
	}
}
