/*
 * An indexed, enumerable set of the text elements that make up a composed text.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ITextElementCollection : IEnumerable<ITextElement>
    {
        int     Count            { get; }
        ITextElement   this[int index]  { get; }
    }
}
