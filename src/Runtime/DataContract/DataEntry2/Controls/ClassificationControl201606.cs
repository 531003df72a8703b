namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2016/03 version of Classification control 
	///</summary>
	///<version>2016/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/06")]
	public class ClassificationControl201606 : InputControl201606, IClassificationControl, IHasWatermark, IHasWaterMarkFontName
	{

		///<summary>The kind of this control</summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			// Kind is a DataMember here, so the fixed kind is written into the 2016/06 payload
			// alongside the other members.
			get
			{
				return ControlKind201606.ClassificationControl;
			}
			// The data contract serializer needs a setter on a DataMember property to read it
			// back, so this setter must stay even though it stores nothing.
			set
			{
				// The incoming value is dropped on purpose; the getter always answers
				// ClassificationControl, so a payload naming another kind cannot change it.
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
