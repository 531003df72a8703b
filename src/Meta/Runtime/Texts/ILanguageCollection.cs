/*
 * An indexed, enumerable set of languages, where IndexOf finds a language's position from its
 * name.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ILanguageCollection : IEnumerable<ILanguage>
    {
        int          Count   { get; }
        ILanguage    this[int index]    { get; }
        int          IndexOf(string name);
    }
}
