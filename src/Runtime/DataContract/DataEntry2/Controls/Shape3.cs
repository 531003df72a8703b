/*
 * Abstract shape built on BaseControl3 that serializes stroke width, color and style as members
 * and answers IShapeExplicit directly from them.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
	public abstract class Shape3 : BaseControl3, IShapeExplicit
	{
		[DataMember]
		public int StrokeWidth { get; set; }

		[DataMember]
		public Color StrokeColor { get; set; }

		[DataMember]
		public LineStyle StrokeStyle { get; set; }

		/// <summary>
		/// Every Defined call returns true and passes through whatever was deserialized, so
		/// defaults such as width 0 or a null color are reported as defined values.
		/// </summary>
		public bool StrokeWidthDefined(out int strokeWidth)
		{
			strokeWidth = this.StrokeWidth;
			return true;
		}

		public bool StrokeColorDefined(out Color strokeColor)
		{
			strokeColor = this.StrokeColor;
			return true;
		}

		public bool StrokeStyleDefined(out LineStyle strokeStyle)
		{
			strokeStyle = this.StrokeStyle;
			return true;
		}
	}
}
