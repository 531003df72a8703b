/*
 * Field definition that adds role texts and a settable generated flag.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFieldDefinition : IBaseFieldDefinition
	{
		IRoleTextsCollection RoleTextsCollection { get;}
		bool IsGenerated { get; set;}
	}
}
