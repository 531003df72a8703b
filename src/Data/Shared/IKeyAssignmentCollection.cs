/*
 * A read-only, indexed collection of key assignments that also finds an item's position by name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
  public interface IKeyAssignmentCollection : IEnumerable<IKeyAssignment>
  {
    int Count { get; }
    IKeyAssignment this[int index] { get; }
    int IndexOf(string name);
  }
}
