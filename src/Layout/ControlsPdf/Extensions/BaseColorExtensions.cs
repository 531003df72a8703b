using iTextSharp.text;
using PritaNor.Blaise.Layout.RenderInformation;
using Color = iTextSharp.text.BaseColor;

namespace PritaNor.Blaise.Layout.ControlsPdf.Extensions
{
    /// <summary>
    /// Extensions for working with colors.
    /// </summary>
    public static class BaseColorExtensions
    {
        /// <summary>
        /// Determines whether the color is transparant.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>
        ///   <c>true</c> if the color is transparant; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTransparent(this Color color)
        {
            // Any colour with alpha 0 counts as transparent, whatever its RGB components.
            return color.GetAlpha() == 0;
        }

        /// <summary>
        /// Gets the alpha.
        /// </summary>
        /// <param name="color">The color.</param>
        public static int GetAlpha(this Color color)
        {
            // The alpha sits in the top byte of the ARGB value, so shifting by 24 and masking
            // gives 0 to 255.
            return unchecked((byte) (color.ToArgb() >> 24 & 0xFF));
        }
    }
}
