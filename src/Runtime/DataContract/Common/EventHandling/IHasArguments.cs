namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to support providing method arguments.
    /// </summary>
    public interface IHasArguments
    {
        /// <summary>
        /// Gets or sets the arguments to the method.
        /// </summary>
        string[] Arguments { get; set; }
    }
}
