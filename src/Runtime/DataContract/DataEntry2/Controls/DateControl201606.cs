namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2016/03 version of DateControl
	///</summary>
	///<version>2016/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/06")]
	public class DateControl201606 : BorderInputControl201606, IDateControl , IHasWatermark , IHasWaterMarkFontName , IHasDateControlAppearance , IHasMinDate , IHasMaxDate , IHasDayFilter , IHasEnabledDays , IHasDisabledDays
	{
		/// <summary>The kind of this control</summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			// From 2016/06 on, Kind is a DataMember, so the fixed kind is written into the
			// payload.
			get
			{
				return ControlKind201606.DateControl;
			}
			// A setter is needed so the data contract serializer can read this member back in; it
			// stores nothing.
			set
			{
				// The incoming kind is ignored, so the getter always answers DateControl whatever
				// the payload says.
				;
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

		///<summary>
		/// Gets or sets the name of the watermark font.
		///</summary>
		/// <value>
		/// The name of the watermark font.
		/// </value>
		[DataMember]
		public String WatermarkFontName { get; set; }

		/// <summary>
		/// Null means no lower bound; Nullable keeps "unset" apart from DateTime.MinValue.
		/// </summary>
		[DataMember]
		public Nullable<DateTime> MinDate { get; set; }

		/// <summary>
		/// Null means no upper bound. No check that it is not before MinDate is made here.
		/// </summary>
		[DataMember]
		public Nullable<DateTime> MaxDate { get; set; }

		/// <summary>
		/// May be null or empty when no days are listed; duplicates are not removed here.
		/// </summary>
		[DataMember]
		public DateTime[] EnabledDays { get; set; }

		/// <summary>
		/// May be null or empty; when one day is in both lists, nothing here decides which list
		/// wins.
		/// </summary>
		[DataMember]
		public DateTime[] DisabledDays { get; set; }

		/// <summary>
		/// Stored as text only; nothing here parses it or checks it against the day lists.
		/// </summary>
		[DataMember]
		public String DayFilter { get; set; }

	}
}
