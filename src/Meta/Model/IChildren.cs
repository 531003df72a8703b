/*
 * Indexed access to child meta objects, together with their count.
 */
namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IChildren
	{
		int Count { get;}
		IMetaObject GetChild (int index);
	}
}
