/*
 * Named, list-like collection of meta file references, itself a meta object, whose Add and Insert
 * take a name and return a reference.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaFileReferenceCollection : INamedList<IMetaFileReference>, System.Collections.Generic.IList<IMetaFileReference>, System.Collections.Generic.ICollection<IMetaFileReference>, System.Collections.Generic.IEnumerable<IMetaFileReference>, IMetaObject
	{
		IMetaFileReference Add (string name);
		IMetaFileReference Insert (int index, string name);
	}
}
