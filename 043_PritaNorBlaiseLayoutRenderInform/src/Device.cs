namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Identifies client device.
    /// </summary>
    public enum Device
    {
        /// <summary>
        /// This identifies the client device, and Unknown is the default.
        /// </summary>
        Unknown,
        WindowsDesktop,
        Browser,
        IPad,
        IPhone,
        AndroidTablet,
        AndroidPhone,
        WindowsTablet,
        WindowsPhone,
        DocumentCreator,

        // The names 057, 068 and 094 use for the devices above
        Netweb = Browser, Tablet = AndroidTablet, StandardPhone = AndroidPhone, Other = DocumentCreator
    }
}
