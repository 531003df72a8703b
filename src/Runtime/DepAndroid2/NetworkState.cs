namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    ///     The possible network states of the device.
    /// </summary>
    public enum NetworkState
    {
        /// <summary>
        ///     The network state could not be determined
        /// </summary>
        Unknown,
        /// <summary>
        ///     There is a valid WiFi connection 
        /// </summary>
        ConnectedWifi,
        /// <summary>
        ///     There is a valid 2G/3G/>3G sim 
        /// </summary>
        ConnectedData,
        /// <summary>
        ///     There is no valid connection
        /// </summary>
        Disconnected
    }
}
