using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing a clickable hyperlink.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201403)]
    public class HyperlinkElement4 : RunElement4, IHyperlinkElement, IHasOnClick4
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
        /// Gets or sets the asyncronous event on OnClick.
        /// </summary>
        /// <value>The Eventhandler.</value>
        [DataMember]
        public ActionsEventHandler4 OnClick { get; set; }

        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        public override ElementKind4 Kind
        {
            get
            {
                // Here the kind switches to ElementKind4, the first hyperlink contract to do so.
                // Kind is not serialized.
                return ElementKind4.Hyperlink;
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
            // The asynchronous ActionsEventHandler4 is returned through IHasGetActions. The result
            // is null when OnClick is absent.
            return OnClick;
        }
    }
}
