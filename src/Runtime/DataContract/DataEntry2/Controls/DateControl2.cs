using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <version>2013/09</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/09")]
	public class DateControl2 : InputControl2, IDateControl, IDateControlExplicit, IHasWatermark
	{
		/// <summary>The kind of this control</summary>
		public override ControlKind2 Kind
		{
			// Kind has no DataMember in this version, so it is not serialized; the type alone
			// fixes it as DateControl.
			get
			{
				// A constant from ControlKind2, the kind enumeration this version's base control
				// overrides.
				return ControlKind2.DateControl;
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
