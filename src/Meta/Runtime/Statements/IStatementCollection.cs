/*
 * An indexed, enumerable set of statements, where FindStatements returns the statements that match
 * a predicate, searching deeper when recursively is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IStatementCollection : IEnumerable<IStatement>
    {
        int               Count   { get; }
        IStatement        this[int index]     { get; }
        IList<IStatement> FindStatements(Predicate<IStatement> predicate, bool recursively);
    }
}
