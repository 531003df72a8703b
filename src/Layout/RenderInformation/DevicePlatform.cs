/*
 * Enumerates client platforms; Windows is first and so the zero default.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
    public enum DevicePlatform
    {
        Windows,
        HTML,
        Silverlight,
        IOS,
        Android,
        WindowsPhone,
    }
}
