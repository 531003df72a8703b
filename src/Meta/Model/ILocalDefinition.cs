/*
 * Typed definition exposing a read-only generated flag.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILocalDefinition : ITypedMetaDefinition
	{
		bool IsGenerated { get;}
	}
}
