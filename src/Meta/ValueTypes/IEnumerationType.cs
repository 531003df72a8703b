using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for enumeration types.
    /// </summary>
    public interface IEnumerationType : IConvertibleValueType<Int32>
    {
        /// <summary>
        /// Returns the list of categories in the enumeration type.
        /// </summary>
        List<Category> Categories { get; }
    }
}
