/*
 * Definition of a check: its condition, parameter definitions, resulting type, a base check count,
 * and the index type of each parameter looked up by position.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICheckDefinition : IMetaDefinition
	{
		ICondition Condition { get;}
		IMetaDefinitionCollection Parameters { get;}
		IBlaiseType BlaiseType { get;}
		int BaseCheckCount { get;}
		IIndexType GetIndexType (int parameterIndex);
	}
}
