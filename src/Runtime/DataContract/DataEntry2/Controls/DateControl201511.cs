namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2015/06 version of DateControl
	///</summary>
	///<version>2015/11</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2015/11")]
	public class DateControl201511 : BorderInputControl201511, IDateControl, IDateControlExplicit, IHasWatermark, IHasDateControlAppearance
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind201511 Kind
		{
			// Not serialized from this class; every instance reports DateControl, and the reader
			// learns the kind from the 2015/11 contract type.
			get
			{
				// Uses ControlKind201511, the enumeration the BorderInputControl201511 base
				// declares for Kind; the override type must match it exactly.
				return ControlKind201511.DateControl;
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
		/// <version>2015/11</version>
		/// The control appearance.
		///</summary>
		[DataMember]
		public DateControlAppearance Appearance { get; set; }
	}
}
