using iTextSharp.text;

namespace PritaNor.Blaise.Layout.ControlsPdf.Extensions
{
	/// <summary>
	/// Contains extension methods for the iTextSharp.text.Rectangle class.
	/// </summary>
	public static class RectangleExtensions
	{
		/// <summary>
		/// Determines the horizontal center of this rectangle.
		/// </summary>
		public static float HorizontalCenter(this Rectangle rectangle)
		{
			// Worked example: Left 10 and Width 100 give 60. The value depends only on Left and
			// Width, not on Right.
			return rectangle.Left + rectangle.Width / 2f;
		}

		/// <summary>
		/// Determines the vertical center of this rectangle.
		/// </summary>
		public static float VerticalCenter(this Rectangle rectangle)
		{
			// The PDF y axis points up, so Bottom plus half the height is the midpoint. For
			// example, Bottom 20 and Height 40 give 40.
			return rectangle.Bottom + rectangle.Height / 2f;
		}
	}
}
