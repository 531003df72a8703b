#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request from the client to the server to set the dialed number of a call.
    /// </summary>
    public interface ISetDialedNumberAction : IBaseAction
    {
        /// <summary>
        /// Gets or sets the instrument identifier (when multi page action was used)
        /// </summary>
        string InstrumentId { get; set; }

        /// <summary>
        /// Gets or sets the primary key value for the record
        /// </summary>
        string PrimaryKeyValue { get; set; }

        /// <summary>
        /// Gets or sets the call number if a specific call is to be set (only relevant when DialNumber is 0), 0 if the current call is to be set.
        /// </summary>
        int CallNumber { get; set; }

        /// <summary>
        /// Gets or sets the dial number of the call that was successful.
        /// </summary>
        int DialNumber { get; set; }

        /// <summary>
        /// Gets or sets the dialed number of the call that was successful.
        /// </summary>
        string DialedNumber { get; set; }
    }
}
