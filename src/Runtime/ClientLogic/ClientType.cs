namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines the various types of client interfaces
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// Client supports web
        /// </summary>
        Web,
        /// <summary>
        /// Client supports WPF
        /// </summary>
        WPF,
        /// <summary>
        /// Client supports iOS
        /// </summary>
        iOS,
        /// <summary>
        /// Client supports Android
        /// </summary>
        Android
    }
}
