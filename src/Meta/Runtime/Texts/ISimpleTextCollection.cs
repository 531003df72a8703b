/*
 * An indexed, enumerable set of simple texts, where IndexOf finds the position of the text in a
 * given language.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleTextCollection : IEnumerable<ISimpleText>
    {
        int     Count            { get; }
        ISimpleText   this[int index]  { get; }
        int     IndexOf(string Language);
    }
}
