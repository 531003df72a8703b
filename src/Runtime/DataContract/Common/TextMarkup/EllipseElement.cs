using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing an ellipse.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201406)]
    public class EllipseElement : ShapeElement, IEllipseElement
    {
        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ElementKind5 Kind
        {
            get
            {
                // Ellipse is taken from ElementKind5, even though this contract lives in the
                // 201406 namespace. Kind carries no DataMember, so it never goes over the wire.
                return ElementKind5.Ellipse;
            }
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>The background.</value>
        [DataMember]
        public Brush Background
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to the background brush of this element.
        /// </summary>
        /// <returns>Reference to the background brush of this element.</returns>
        public IBrush GetBackground()
        {
            // The concrete Brush is returned through IBrush, so callers can treat Brush and Brush2
            // backgrounds alike. The result is null when no background was serialized.
            return Background;
        }
    }
}
