/*
 * Statement whose left side is a name expression and whose right side is any expression, each
 * fetched by a method.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseAssignmentStatement : IStatement
	{
		IBaseNameExpression GetLeftHandSide ();
		IBaseExpression GetRightHandSide ();
	}
}
