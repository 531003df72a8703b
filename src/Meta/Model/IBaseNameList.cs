/*
 * Meta object list with a count and name-based position lookup.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseNameList : IMetaObject
	{
		int Count { get;}
		int IndexOf (string name);
	}
}
