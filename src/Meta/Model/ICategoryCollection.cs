/*
 * Generic named list of categories, constrained to IBaseCategory, that adds items by name and
 * finds a position by integer code.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICategoryCollection<IT> : INamedList<IT>, System.Collections.Generic.IList<IT>, System.Collections.Generic.ICollection<IT>, System.Collections.Generic.IEnumerable<IT>, IMetaObject where IT : IBaseCategory
	{
		IT Add (string name);
		int IndexOf (int code);
	}
}
