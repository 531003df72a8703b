using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    /// <summary>
    /// An indexed, enumerable set of category texts, where the two IndexOf overloads find a
    /// position either from a category name or from its integer code.
    /// </summary>
    public interface ICategoryTextsCollection : IEnumerable<ICategoryTexts>
    {
        int              Count               { get; }
        ICategoryTexts   this[int Index]     { get; }
        int              IndexOf(string name);
        int              IndexOf(int code);
    }
}
