namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request from the client to the server to go to the page holding the first field of the group or block.
    /// </summary>
    public interface IGotoGroupPageAction : IPageResponseAction
    {
        /// <summary>
        /// Gets or sets the name of the group on whose layout set page the interviewer is requested to go to.
        /// </summary>
        string GroupName { get; set; }
    }
}
