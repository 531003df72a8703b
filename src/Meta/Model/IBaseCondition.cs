/*
 * Meta object holding one settable expression as its condition.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseCondition : IMetaObject
	{
		IExpression Expression { get; set;}
	}
}
