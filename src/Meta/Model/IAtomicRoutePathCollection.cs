/*
 * Enumerates atomic route paths and answers field-name queries on them: whether a field is on the
 * route, that field's path, how two fields compare, and a checksum string.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IAtomicRoutePathCollection : System.Collections.Generic.IEnumerable<IAtomicRoutePath>
	{
		string GetChecksum();
		bool IsOnRoute (string fieldName);
		IAtomicRoutePath GetRoutePath (string fieldName);
		int Compare (string fieldName1, string fieldName2);
	}
}
