#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request from the client to the server to dial the number of an interviewee.
    /// </summary>
    public interface IDialNumberAction : IVoidResponseAction, IBaseAction
    {
        /// <summary>
        /// Get or set the interviewee's number
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Gets or sets the interviewer name
        /// </summary>
        string Interviewer { get; set; }

        /// <summary>
        /// Gets or sets the additional information string
        /// </summary>
        string AdditionalInfo { get; set; }
    }
}
