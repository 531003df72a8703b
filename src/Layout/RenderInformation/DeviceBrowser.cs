/*
 * Enumerates client browsers; None is first and so the zero default.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
    public enum DeviceBrowser
    {
        None,
        InternetExplorer,
        Firefox,
        Chrome,
        Opera, 
        Safari, 
        Other,
    }
}
