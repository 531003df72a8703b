namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to support providing additional event information.
    /// </summary>
    public interface IHasSettings
    {
        /// <summary>
        /// Gets or sets additional event information.
        /// </summary>
        /// <remarks>
        /// A Blaise event can consist of multiple sub-events. The settings can be used to specify 
        /// a particular sub-event.
        /// </remarks>
        string AdditionalInfo { get; set; }
    }
}
