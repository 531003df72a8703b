/*
 * Declares internal contracts for collections and arrays of locals, and for creating checks and
 * fields from definitions. FindNextDefinitionIndex takes the definition index by ref, so an
 * implementation can update it in place while returning a bool.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal interface ILocalCollection : IEnumerable<Local>
  {
    IEnumerator<Local> GetCreatedItems();
  }

  internal interface IArrayLocal : ILocalCollection
  {
    Local this[int index] { get; }
    int MinIndex { get; }
    int? MaxIndex { get; }
    IBaseType MemberType { get; }
  }

  internal interface ICreateCheck
  {
    bool FindNextDefinitionIndex(ref int currentDefinitionIndex);
    Check CreateCheck(int definitionIndex);
  }

  internal interface ICreateField
  {
    bool FindNextDefinitionIndex(ref int currentDefinitionIndex);
    Field CreateField(int definitionIndex);
  }
}
