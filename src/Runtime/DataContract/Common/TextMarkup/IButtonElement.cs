using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of the 'DataContract.Common.TextMarkup'.'ButtonElement' element.
    /// </summary>
    public interface IButtonElement : IHasGetBackground, IHasGetText
    {
        /// <summary>
        /// Gets or sets the color of the shape's border.
        /// </summary>
        Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the width of the shape's border. The width is relative to the smallest side of the shape.
        /// </summary>
        int BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the radii of the out-curves of the shape's corners. The start of each corner is a straight
        /// corner.
        /// </summary>
        CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Gets or sets the width of the shape.
        /// </summary>
        Unit Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the shape.
        /// </summary>
        Unit Height { get; set; }

        /// <summary>
        /// Gets or sets an enumeration of horizontal alignments of text within a shape or cell.
        /// </summary>
        HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets an enumeration of vertical alignments of text within a shape or cell.
        /// </summary>
        VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the margin of the text within the shape or cell.
        /// </summary>
        Thickness TextMargin { get; set; }
    }
}
