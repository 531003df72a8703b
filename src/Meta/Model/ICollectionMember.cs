/*
 * Local name expression made of a settable collection expression and a settable index expression.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICollectionMember : ILocalNameExpression
	{
		ILocalNameExpression Collection { get; set;}
		IExpression Index { get; set;}
	}
}
