/*
 * Read-only name and owning scope of a meta item.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaInformation
	{
		string Name { get;}
		IBaseNameScope DefinitionOwner { get;}
	}
}
