/*
 * List of statements; Add and Insert each create a new statement of the requested structure kind.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IStatementCollection : IList<IStatement>, IMetaObject
  {
    IStatement Add(StatementStructure statementStructure);
    IStatement Insert(int index, StatementStructure statementStructure);
  }
}
