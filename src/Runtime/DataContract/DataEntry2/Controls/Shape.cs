/*
 * Abstract base shape storing stroke width, color and style as plain serialized members and
 * answering the IShapeExplicit queries straight from them.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public abstract class Shape : BaseControl, IShapeExplicit
	{
		[DataMember]
		public int StrokeWidth { get; set; }

		[DataMember]
		public Color StrokeColor { get; set; }

		[DataMember]
		public LineStyle StrokeStyle { get; set; }

		/// <summary>
		/// Each Defined method here returns true unconditionally and passes the stored member
		/// through, even when it still holds its default, such as width 0, a null color or the
		/// default LineStyle, so callers cannot tell an unset stroke from a set one.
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
