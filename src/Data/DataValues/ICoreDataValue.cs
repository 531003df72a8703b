using System;
using System.ComponentModel;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// Provides an interface to a simple NML data value.
    /// </summary>
    public interface ICoreDataValue
    {
        /// <summary>
        /// Gets or sets a value indicating whether the value is blank.
        /// </summary>
        AnswerStatus AnswerStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the Special Answer name. If the Special Answer name is not set the value is assumed 'Response'.
        /// </summary>
        string SpecialAnswer { get; set; }

        /// <summary>
        /// Checks if the value equals the value of another ICoreDataValue interface
        /// </summary>
        bool Equals(ICoreDataValue value);

        /// <summary>
        /// Raised when the value changes, with the name of the property that changed.
        /// </summary>
        event EventHandler<PropertyChangedEventArgs> Changed;
    }
}
