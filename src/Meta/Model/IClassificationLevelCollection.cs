/*
 * Named, list-like collection of classification levels whose Add takes a name and returns the
 * level it adds.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IClassificationLevelCollection : INamedList<IBaseClassificationLevel>, System.Collections.Generic.IList<IBaseClassificationLevel>, System.Collections.Generic.ICollection<IBaseClassificationLevel>, System.Collections.Generic.IEnumerable<IBaseClassificationLevel>
	{
		IBaseClassificationLevel Add (string name);
	}
}
