using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for number based types.
    /// </summary>
    public interface INumberType : IConvertibleValueType<Decimal>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the maximum length of the number.
        /// </summary>
        Int32? MaxLength { get; set; }

        /// <summary>
        /// Returns a list of the ranges in the number type.
        /// </summary>
        List<NumberRange> Ranges { get; set; }

        /// <summary>
        /// Gets the value of the lower bound of the number.
        /// </summary>
        IRangeLimit MinValue { get; }

        /// <summary>
        /// Gets the value of the upper bound of the number.
        /// </summary>
        IRangeLimit MaxValue { get; }

        #endregion Properties
    }
}
