/*
 * Settable stroke and size properties of a shape: stroke width as an integer, stroke color and
 * line style, and height and width as Unit values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using Layout.Types;

	public interface IShapeElement
	{
		int StrokeWidth { get; set; }
		Color StrokeColor { get; set; }
		LineStyle StrokeStyle { get; set; }
		Unit Height { get; set; }
		Unit Width { get; set; }
	}
}
