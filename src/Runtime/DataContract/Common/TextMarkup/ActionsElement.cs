using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element that performs actions on a blaise layout displayer.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201412)]
    [KnownType(typeof (ButtonElement3))]
    [KnownType(typeof (ImageElement7))]
    [KnownType(typeof (HyperlinkElement7))]
    public abstract class ActionsElement : RunElement7, IActionsElement
    {
        /// <summary>
        /// Gets or sets the identifier of the element.
        /// </summary>
        /// <value>The identifier of the element.</value>
        [DataMember]
        public string ID { get; set; }
        /// <summary>
        /// Gets or sets the event handler invoked when the element is clicked.
        /// </summary>
        /// <value>The click event handler.</value>
        [DataMember]
        public ActionsEventHandler5 OnClick { get; set; }

        /// <summary>
        /// The handler is returned as the shared action-list interface, so a caller can read the
        /// actions without knowing which versioned handler type this namespace uses. The result is
        /// null whenever OnClick was not set or not present in the serialized data.
        /// </summary>
        public IHasGetActions GetOnClick()
        {
            return OnClick;
        }
    }
}
