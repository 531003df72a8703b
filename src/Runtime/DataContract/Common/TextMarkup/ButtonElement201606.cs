using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents a button.
    /// </summary>
    /// <remarks>
    /// Required because of renamed properties.
    /// </remarks>
    [DataContract(Namespace="http://www.blaise.com/common/2016/06")]
    public class ButtonElement201606 : ActionsElement201606, IButtonElement
    {
        /// <summary>
        /// Gets or sets the background of the shape.
        /// </summary>
        [DataMember]
        public Brush2 Background { get; set; }

        /// <summary>
        /// Gets or sets the color of the shape's border.
        /// </summary>
        [DataMember]
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the width of the shape's border. The width is relative to the smallest side of the shape.
        /// </summary>
        [DataMember]
        public int BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the radii of the out-curves of the shape's corners. The start of each corner is a straight
        /// corner.
        /// </summary>
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Gets or sets the width of the shape.
        /// </summary>
        [DataMember]
        public Unit Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the shape.
        /// </summary>
        [DataMember]
        public Unit Height { get; set; }

        /// <summary>
        /// Gets or sets an enumeration of horizontal alignments of text within a shape or cell.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets an enumeration of vertical alignments of text within a shape or cell.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the margin of the text within the shape or cell.
        /// </summary>
        [DataMember]
        public Thickness TextMargin { get; set; }

        /// <summary>
        /// Gets or sets the rich text of the button.
        /// </summary>
        [DataMember]
        public RichText201606 Text { get; set; }

    /// <summary>
    /// Gets the kind of the element.
    /// </summary>
        public override ElementKind201606 Kind
        {
            // Fixed per class, so serialized data never has to carry the kind. Deserializers can
            // pick the concrete contract from the ElementKind201606 value alone.
            get { return ElementKind201606.Button; }
        }

        /// <summary>
        /// Returns the <see cref="Background"/> property.
        /// </summary>
        /// <returns>The <see cref="Background"/> property.</returns>
        public IBrush GetBackground()
        {
            // Returns the Brush2 itself typed as IBrush, so shared rendering code can read it
            // through IHasGetBackground without knowing the 201606 contract. May be null when no
            // background was serialized.
            return Background;
        }

        /// <summary>
        /// Returns the <see cref="Text"/> property as <see cref="IRichText"/>.
        /// </summary>
        /// <returns>The <see cref="Text"/> property as <see cref="IRichText"/>.</returns>
        public IRichText GetText()
        {
            // Exposes the 201606 rich text through IHasGetText, so callers need not depend on
            // RichText201606. Returns null when the text member was absent from the serialized
            // data.
            return Text;
        }
    }
}
