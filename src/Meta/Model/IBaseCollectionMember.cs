/*
 * Local name expression pairing a collection expression with an index expression, each returned by
 * a method.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseCollectionMember : IBaseLocalNameExpression
	{
		IBaseLocalNameExpression GetCollection ();
		IBaseExpression GetIndex ();
	}
}
