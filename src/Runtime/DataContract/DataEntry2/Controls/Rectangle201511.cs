/*
 * Rectangle shape whose Kind is fixed to Rectangle and which adds a serialized CornerRadius on top
 * of the stroke members inherited from Shape201511.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class Rectangle201511 : Shape201511, IRectangleExplicit
	{
		public override ControlKind201511 Kind => ControlKind201511.Rectangle;

		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		/// <summary>
		/// Copies CornerRadius out and returns true only when it is non-null, so a rectangle with
		/// no serialized radius reports the radius as undefined instead of handing back a value.
		/// </summary>
		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = CornerRadius;
			return cornerRadius != null;
		}
	}
}
