namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// The types of messages raised by the provider.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Generic type. Contains information about the Blaise Objects raising the exception.
        /// </summary>
        Info,
        /// <summary>
        /// Indicates a situation that should be taken into consideration, but is not actually an error.
        /// </summary>
        Warning,
        /// <summary>
        /// Indicates an actual error. This type should always be accompanied by an exception.
        /// </summary>
        Error
    };
}
