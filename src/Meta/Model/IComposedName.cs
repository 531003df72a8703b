/*
 * Name expression with a settable parent name and a settable local child name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IComposedName : INameExpression
	{
		INameExpression Parent { get; set;}
		ILocalNameExpression Child { get; set;}
	}
}
