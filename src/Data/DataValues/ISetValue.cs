using System.Linq;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// ISetValue interface that provides Set of integer v basic datavalue.
    /// </summary>
    public interface ISetValue : IDataValue<int[]>
    {
        /// <summary>
        /// Remove the code from the Value.
        /// </summary>
        /// <param name="code">The ordinal value to remove.</param>
        /// <returns>True if the value was removed.</returns>
        bool Remove(int code);

        /// <summary>
        /// Indicates if the Value contains the code.
        /// </summary>
        /// <param name="code">The ordinal value.</param>
        /// <returns>True if the code is present</returns>
        bool Contains(int code);

        /// <summary>
        /// Add the code to the value.
        /// </summary>
        /// <param name="code">The ordinal value to add.</param>
        void Add(int code);
    }
}
