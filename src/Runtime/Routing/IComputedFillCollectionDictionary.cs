using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// An interface to a dictionary, usually for CheckTypeFills.
    /// The first dimension is the role.
    /// Behind the first dimension j there is always a code.
    /// </summary>
    public interface IComputedFillCollectionDictionary : IEnumerable<IComputedFillCollection> 
        {
        int Count { get; }
        IComputedFillCollection this[int index] { get; }
        /// <summary>
        /// Entries can be looked up by role, by code, or by both together.
        /// </summary>
        int IndexOf (string role);
        int IndexOf (int code);
        int IndexOf(int code, string role);
        }
    }
