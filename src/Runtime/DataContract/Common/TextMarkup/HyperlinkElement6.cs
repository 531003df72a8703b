using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing a clickable hyperlink.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201409)]
    public class HyperlinkElement6 : RunElement6, IHyperlinkElement, IHasOnClick4
    {
        /// <summary>
        /// Gets or sets a backgroud brush.
        /// </summary>
        /// <value>The brush.</value>
        [DataMember]
        public Brush2 Background { get; set; }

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
        /// Gets or sets the asyncronous event on OnClick.
        /// </summary>
        /// <value>The Eventhandler.</value>
        [DataMember]
        public ActionsEventHandler4 OnClick { get; set; }

        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override ElementKind5 Kind
        {
            get
            {
                // This version differs from HyperlinkElement5 only in using a Brush2 background.
                // The kind is still ElementKind5.Hyperlink.
                return ElementKind5.Hyperlink;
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
            // The ActionsEventHandler4 value is returned through IHasGetActions. The result is
            // null when no handler was serialized.
            return OnClick;
        }
    }
}
