using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing a clickable hyperlink.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201312)]
    public class HyperlinkElement3 : RunElement3, IHyperlinkElement, IHasOnClick3
    {
        /// <summary>
        /// Gets or sets a backgroud brush.
        /// </summary>
        /// <value>The brush.</value>
        [DataMember]
        public Brush Background { get; set; }

        /// <summary>
        /// Gets or sets the Uri.
        /// </summary>
        /// <value>The Uri.</value>
        [DataMember]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the syncronous event on OnClick.
        /// </summary>
        /// <value>The Eventhandler.</value>
        [DataMember]
        public ActionsEventHandler3 OnClick { get; set; }

        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override ElementKind2 Kind
        {
            get
            {
                // The hyperlink kind still comes from ElementKind2 under the 201312 namespace.
                // Kind has no DataMember here, so it is not serialized.
                return ElementKind2.Hyperlink;
            }
        }

        /// <summary>
        /// Gets a reference to the background brush of this element.
        /// </summary>
        /// <returns>Reference to the background brush of this element.</returns>
        public IBrush GetBackground()
        {
            return Background;
        }

        /// <summary>
        /// Gets the on click event handler.
        /// </summary>
        /// <returns></returns>
        public IHasGetActions GetOnClick()
        {
            // ActionsEventHandler3 is returned through the shared IHasGetActions interface. The
            // result is null when OnClick is absent.
            return OnClick;
        }
    }
}
