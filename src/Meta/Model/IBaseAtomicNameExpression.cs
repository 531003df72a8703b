/*
 * Local name expression with a settable name and a settable generated flag, plus the read-only
 * definition it refers to.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseAtomicNameExpression : IBaseLocalNameExpression
	{
		IMetaDefinition Definition { get;}
		string Name { get; set;}
		bool IsGenerated { get; set;}
		
	}
}
