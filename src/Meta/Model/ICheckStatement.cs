/*
 * Statement naming, through a settable local name expression, the check it refers to.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICheckStatement : IStatement
	{
		ILocalNameExpression Check { get; set;}
	}
}
