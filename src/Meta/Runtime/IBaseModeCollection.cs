namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of base modes
    /// </summary>
    public interface IBaseModeCollection : IEnumerable<IBaseMode>
    {
        /// <summary>
        /// Returns the number of modes in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets mode at the specified index
        /// </summary>
        /// <param name="index">Index of the mode in collection</param>
        IBaseMode this[int index] { get; }

        /// <summary>
        /// Find the index of the specified mode
        /// </summary>
        /// <param name="name">Name of the mode to find</param>
        int IndexOf(string name);
    }
}
