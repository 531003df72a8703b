/*
 * An indexed, enumerable set of categories, found by name or by integer code, where MinValue and
 * MaxValue are nullable integers, so callers must handle a missing bound.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface ICategoryCollection : IEnumerable<ICategory>
    {
        int         Count        { get; }
        ICategory   this[int index]    { get; }
        int         IndexOf(string name);
        int         IndexOf(int code);

        int?        MinValue    { get; }
        int?        MaxValue    { get; }
    }
}
