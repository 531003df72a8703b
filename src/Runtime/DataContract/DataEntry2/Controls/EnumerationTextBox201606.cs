namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	///<summary>
	/// Extend the 2016/03 version of EnumerationTextBox.
	///</summary>
	///<version>2016/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/06")]
	public class EnumerationTextBox201606 : BorderInputControl201606, IEnumerationTextBox, IHasWatermark, IHasWaterMarkFontName
	{
		/// <summary>The kind of this control</summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			// From 2016/06 on, Kind is a DataMember, so the fixed kind is written into the payload
			// with the other members.
			get
			{
				return ControlKind201606.EnumerationTextBox;
			}
			// The data contract serializer needs a setter on a DataMember property to read it
			// back, so this setter must stay even though it stores nothing.
			set
			{
				// The incoming value is dropped, so the getter always answers EnumerationTextBox.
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
		/// Gets or sets the name of the watermark font.
		///</summary>
		/// <value>
		/// The name of the watermark font.
		/// </value>
		[DataMember]
		public String WatermarkFontName { get; set; }

	}
}
