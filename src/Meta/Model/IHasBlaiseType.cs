/*
 * Exposes a read-only type for any object that carries one.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasBlaiseType
	{
		IBlaiseType BlaiseType { get;}
	}
}
