/*
 * Abstract base for Rectangle201603, Line201603 and Ellipse201603, named as known types so they
 * deserialize through a Shape201603 reference, holding stroke settings as serialized members.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	[KnownType(typeof(Rectangle201603))]
	[KnownType(typeof(Line201603))]
	[KnownType(typeof(Ellipse201603))]
	public abstract class Shape201603 : BaseControl201603, IShapeExplicit
	{
		[DataMember]
		public int StrokeWidth { get; set; }

		[DataMember]
		public Color StrokeColor { get; set; }

		[DataMember]
		public LineStyle StrokeStyle { get; set; }

		/// <summary>
		/// All three Defined methods return true whatever the member holds, so an unset StrokeColor
		/// comes back as null with a true result; callers needing a color must check for null
		/// themselves.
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
