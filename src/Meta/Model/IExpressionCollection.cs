/*
 * List of expressions whose Add and Insert take a structure kind rather than an expression and
 * return the resulting expression.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IExpressionCollection : System.Collections.Generic.IList<IExpression>, IMetaObject
	{
		IExpression Add (ExpressionStructure expressionStructure);
		IExpression Insert (int index, ExpressionStructure expressionStructure);
	}
}
