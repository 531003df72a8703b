/*
 * Statement whose single expression, fetched by a method, is the call it makes.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseProcedureCallStatement : IStatement
	{
		IBaseExpression GetExpression ();
	}
}
