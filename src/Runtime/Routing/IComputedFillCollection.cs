using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// An interface to a collection of computed fills (2. Category fills),
    /// usually domain category question fills, or checktype fills.
    /// </summary>
    public interface IComputedFillCollection : IEnumerable<IComputedFill> 
        {
        int Count { get; }
        IComputedFill this[int index] { get; }
        /// <summary>
        /// Position of the fill with the given variable name.
        /// </summary>
        int IndexOf(string variableName);
        }
    }
