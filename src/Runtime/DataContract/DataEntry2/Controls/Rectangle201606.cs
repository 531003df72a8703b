/*
 * Rectangle for the Shape201606 hierarchy; it carries no fields of its own, so its stroke settings
 * come from the base class property lookup.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class Rectangle201606 : Shape201606, IRectangle
	{
		/// <summary>
		/// Kind is serialized here, so it gets an empty setter that accepts the value on read and
		/// ignores it; the getter always returns Rectangle.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			get => ControlKind201606.Rectangle;
			set {}
		}
	}
}
