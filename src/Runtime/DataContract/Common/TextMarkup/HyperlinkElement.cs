using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element containing a clickable hyperlink.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201309)]
    public class HyperlinkElement : RunElement2, IHyperlinkElement, IHasOnClick2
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
        public ActionsEventHandler2 OnClick { get; set; }

        /// <summary>
        /// Gets the Kind.
        /// </summary>
        /// <value>The Kind.</value>
        [DataMember]
        public override ElementKind2 Kind
        {
            // This Kind is marked DataMember, so it is written to the wire, unlike Kind in the
            // later hyperlink contracts. The serializer needs a setter to be able to read the
            // member back in.
            get
            {
                return ElementKind2.Hyperlink;
            }
            // The setter throws away whatever value arrives when the data is read in, so Kind
            // always reads Hyperlink no matter what the data holds.
            set
            {
                // nothing.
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
            // The synchronous ActionsEventHandler2 is returned through IHasGetActions. The result
            // is null when no click handler was serialized.
            return OnClick;
        }
    }
}
