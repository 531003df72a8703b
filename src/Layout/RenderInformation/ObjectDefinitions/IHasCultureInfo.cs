using System.Globalization;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Provides a CultureInfo property which returns de invariant culture.
    /// </summary>
    public interface IHasCultureInfo
    {
        /// <summary>
        /// This is the culture used for formatting values.
        /// </summary>
        CultureInfo CultureInfo { get; set; }
    }
}
