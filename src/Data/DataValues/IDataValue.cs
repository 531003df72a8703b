using System.ComponentModel;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// Provides an interface to a typed NML data value.
    /// </summary>
    [TypeConverter(typeof(DataValueConverter))]
    public interface IDataValue : ICoreDataValue
    {
        /// <summary>
        /// Fixed for each concrete class; Assign implementations use it to decide which sources
        /// they accept.
        /// </summary>
        DataType DataType { get; }

        /// <summary>
        /// Implementations throw ArgumentOutOfRangeException for a Response of a type they do not
        /// accept.
        /// </summary>
        void Assign(ICoreDataValue value);

        /// <summary>
        /// Parses an untyped string value to a typed value
        /// </summary>
        /// <param name="untypedValue">untyped string value</param>
        void Assign(string untypedValue);

        /// <summary>
        /// Clears this value.
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets a value indicating if the value is out of range or not.
        /// </summary>
        bool IsOutOfRange { get; }
    }

    /// <summary>
    /// The typed Value is what Assign copies between compatible values.
    /// </summary>
    public interface IDataValue<T> : IDataValue
    {
        /// <summary>
        /// Gets or sets the typed value.
        /// </summary>
        T Value { get; set; }
    }
}
