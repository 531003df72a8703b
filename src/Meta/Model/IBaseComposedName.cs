/*
 * Name expression built from a parent name expression and a local child name, both read by
 * methods.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseComposedName : IBaseNameExpression
	{
		IBaseNameExpression GetParent ();
		IBaseLocalNameExpression GetChild ();
	}
}
