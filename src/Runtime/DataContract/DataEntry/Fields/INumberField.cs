namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;

    /// <summary>
    /// Represents a number field of a questionnaire.
    /// </summary>
    public interface INumberField : IBaseField
    {
        /// <summary>
        /// Gets or sets the maximum number of digits, including decimals, to be used for the display of the numeric value.
        /// </summary>
        int? MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the ranges of a numeric field.
        /// </summary>
        IEnumerable<NumberRange> Ranges { get; set; }
    }
}
