/*
 * Meta entity holding a collection of definitions.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILibrary : IMetaEntity
	{
		IMetaDefinitionCollection Definitions { get;}
	}
}
