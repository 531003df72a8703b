/*
 * Abstract shape on top of BaseControl2 that keeps its three stroke settings as serialized members
 * and reports them through IShapeExplicit.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public abstract class Shape2 : BaseControl2, IShapeExplicit
	{
		[DataMember]
		public int StrokeWidth { get; set; }

		[DataMember]
		public Color StrokeColor { get; set; }

		[DataMember]
		public LineStyle StrokeStyle { get; set; }

		/// <summary>
		/// Width, color and style are copied straight from their members and every call returns
		/// true; a deserialized shape lacking a stroke member still reports it as defined, with the
		/// default value, e.g. 0 for width.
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
