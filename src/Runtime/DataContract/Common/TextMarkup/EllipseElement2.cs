using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing an ellipse.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201409)]
    public class EllipseElement2 : ShapeElement2, IEllipseElement
    {
        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ElementKind5 Kind
        {
            get
            {
                // This ellipse uses the ElementKind5 value even though its contract namespace is
                // 201409. Kind is computed on each read and is not serialized.
                return ElementKind5.Ellipse;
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
            // The Brush2 background is returned through IBrush, so callers stay independent of the
            // brush version. The result is null when the background is absent.
            return Background;
        }
    }
}
