/*
 * Condition with texts, role texts and the name expressions it involves.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICondition : IBaseCondition, IHasTexts, IHasRoleTexts
	{
		INameExpressionCollection Involving { get;}
	}
}
