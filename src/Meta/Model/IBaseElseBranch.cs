/*
 * Meta object wrapping the statement collection of an else branch.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseElseBranch : IMetaObject
	{
		IStatementCollection Statements { get;}
	}
}
