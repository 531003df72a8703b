/*
 * Library file references that can also resolve a type definition by name, returning a library
 * name through an out parameter.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILibraryReferenceCollection : IMetaFileReferenceCollection
	{
		IMetaDefinition GetTypeDefinition (string name, out System.String libraryName);
	}
}
