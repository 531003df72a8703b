/*
 * An indexed, enumerable set of roles, where IndexOf finds a role's position from its name.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IRoleCollection : IEnumerable<IRole>
    {
        int          Count   { get; }
        IRole        this[int index]    { get; }
        int          IndexOf(string name);
    }
}
