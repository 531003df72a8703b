/*
 * Internal lookup of a meta definition by its name.
 */
using PritaNor.Blaise.Meta.ValueTypes;
namespace PritaNor.Blaise.Meta.Model
{
	internal interface ISystemContext
	{
		IMetaDefinition GetDefinition(
			string name
		);
	}
}
