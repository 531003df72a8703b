/*
 * Read-only condition view: its expression, involved names, texts and role texts.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IConditionInformation : IHasTexts, IHasRoleTexts
	{
		IExpression Expression { get;}
		INameExpressionCollection Involving { get;}
	}
}
