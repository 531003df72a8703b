/*
 * Name scope with statements, special answer settings, route paths and generated statements;
 * GetStatements takes an allowCreate flag, and GetRoutePath has an overload with a recursion flag.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaNameScope : IBaseNameScope
	{
		IStatementCollection GetStatements (bool allowCreate);
		ISpecialAnswerSettingCollection SpecialAnswerSettings { get;}
		IAtomicRoutePathCollection GetRoutePath (bool recursively);
		IAtomicRoutePathCollection GetRoutePath ();
		IEnumerable<IStatement> GetGeneratedStatements ();
	}
}
