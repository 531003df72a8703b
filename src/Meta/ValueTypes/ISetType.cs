using System;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for set types.
    /// </summary>
    public interface ISetType : IValueType<Int32[]>
    {
        /// <summary>
        /// Gets or sets the cardinality of a set.
        /// </summary>
        int? Cardinality { get; set; }

        /// <summary>
        /// Returns the member type of the set.
        /// </summary>
        IEnumerationType GetMemberType ();
    }
}
