/*
 * Concrete rectangle for the Shape201603 hierarchy: Kind always reads Rectangle, and the
 * serialized CornerRadius is added to the inherited stroke settings.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class Rectangle201603 : Shape201603, IRectangleExplicit
	{
		public override ControlKind201603 Kind => ControlKind201603.Rectangle;

		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		/// <summary>
		/// The out value is always the stored CornerRadius, possibly null; the boolean is false
		/// exactly when it is null, so callers test the result before using the radius.
		/// </summary>
		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = CornerRadius;
			return cornerRadius != null;
		}
	}
}
