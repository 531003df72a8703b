/*
 * An indexed, enumerable set of key assignments, where IndexOf finds the position of an assignment
 * from a name.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IKeyAssignmentCollection : IEnumerable<IKeyAssignment>
    {
        int                 Count   { get; }
        IKeyAssignment      this[int index]     { get; }
        int                 IndexOf(string name);
    }
}
