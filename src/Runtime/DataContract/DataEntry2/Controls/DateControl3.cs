namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2013/09 version of DateControl
	///</summary>
	///<version>2013/12</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/12")]
	public class DateControl3 : InputControl3, IDateControl, IDateControlExplicit, IHasWatermark, IHasDateControlAppearance
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind3 Kind
		{
			// Kind is not a DataMember here, so only the watermark, font and appearance members
			// reach the payload from this class.
			get
			{
				// Constant DateControl from ControlKind3; the enumeration must match the one the
				// InputControl3 base declares, or the override will not compile.
				return ControlKind3.DateControl;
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
