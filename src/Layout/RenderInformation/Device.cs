/*
 * Enumerates client device types; Unknown is first, so it is the zero default of an unset Device.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Identifies client device.
    /// </summary>
    public enum Device
    {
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
    }
}
