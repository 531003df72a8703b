/*
 * Declares how a record's parallels are exposed. The contracts cover defined parallels with their
 * definitions, collections that find a block parallel by name, and block parallels that wrap a
 * block field and report whether they can be, or are, active.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface IArrayParallel
  {
    IBlockParallel this[int index] { get; }
    int MinIndex { get; }
    int? MaxIndex { get; }
  }

  public interface IBlockParallel
  {
    IBlockField Field { get; }
    bool CanBeActive { get; }
    bool IsActive { get; }
  }

  public interface IDefinedParallel : IIdentifiableObject
  {
    IParallelDefinition Definition { get; }
  }

  public interface IDefinedParallelCollection : IEnumerable<IDefinedParallel>
  {
    int Count { get; }
    IDefinedParallel this[int index] { get; }
    IBlockParallel GetBlockParallel(string name);
  }
}
