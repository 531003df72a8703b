using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing an ellipse.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201506)]
    public class EllipseElement8 : ShapeElement8, IEllipseElement
    {
        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override ElementKind8 Kind
        {
            get
            {
                // From this version on, the kind comes from the version-specific ElementKind8
                // enum. Kind is not a data member, so it is never serialized.
                return ElementKind8.Ellipse;
            }
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>The background.</value>
        [DataMember]
        public Brush2 Background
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
            // The background is returned through IBrush, so callers work the same way across
            // versions. The result is null when no background was sent.
            return Background;
        }
    }
}
