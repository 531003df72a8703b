/*
 * An indexed, enumerable set of texts, where IndexOf finds the position of the text in a given
 * language.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ITextCollection : IEnumerable<IText>
    {
        int     Count            { get; }
        IText   this[int index]  { get; }
        int     IndexOf(string Language);
    }
}
