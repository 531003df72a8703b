using System;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for the string type.
    /// </summary>
    public interface IStringType : IValueType<string>, IConvertibleValueType
    {
        /// <summary>
        /// Gets or sets the maximum length of the string.
        /// </summary>
        Int32? MaxLength { get; set; }
    }
}
