using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of the 'DataContract.Common.TextMarkup'.'RectangleElement' element.
    /// </summary>
    public interface IRectangleElement : IShapeElement, IHasGetBackground
    {
        /// <summary>
        /// Gets or sets the radii of the out-curves of the shape's corners. The start of each corner is a straight
        /// corner.
        /// </summary>
        CornerRadius CornerRadius { get; set; }
    }
}
