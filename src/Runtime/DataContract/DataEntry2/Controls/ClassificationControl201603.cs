namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	///<summary>
	/// Extend the 2014/12 version of Classification control 
	///</summary>
	///<version>2016/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/03")]
	public class ClassificationControl201603 : InputControl201603, IClassificationControl, IClassificationControlExplicit, IHasWatermark
	{

		///<summary>The kind of this control</summary>
		public override ControlKind201603 Kind
		{
			// Kind carries no DataMember here, so it is not written by this class; the value comes
			// from the type itself, and a reader gets the same kind back from whatever type it
			// deserializes.
			get
			{
				// Always the same constant, so every instance of this class reports
				// ClassificationControl no matter what data it was built from.
				return ControlKind201603.ClassificationControl;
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
