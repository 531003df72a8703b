namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to support providing an interviewer.
    /// </summary>
    public interface IHasInterviewer
    {
        /// <summary>
        /// Gets or sets the interviewer.
        /// </summary>
        string Interviewer { get; set; }
    }
}
