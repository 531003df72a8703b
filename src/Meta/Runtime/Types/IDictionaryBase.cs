/*
 * A minimal view of a string-keyed dictionary, giving its keys, their count and a test for whether
 * a key is present.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IDictionaryBase
    {
        IEnumerable<string> Keys { get; }
        int                 Count { get; }
        bool                ContainsKey(string key);
    }
}
