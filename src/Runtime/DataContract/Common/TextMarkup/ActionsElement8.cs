using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element that performs actions on a blaise layout displayer.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201506)]
    [KnownType(typeof (ButtonElement8))]
    [KnownType(typeof (ImageElement8))]
    [KnownType(typeof (HyperlinkElement8))]
    public abstract class ActionsElement8 : RunElement8, IActionsElement
    {
        /// <summary>
        /// Gets or sets the identifier of the element.
        /// </summary>
        /// <value>The identifier of the element.</value>
        [DataMember]
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the event handler invoked when the element is clicked.
        /// </summary>
        /// <value>The click event handler.</value>
        [DataMember]
        public ActionsEventHandler6 OnClick
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the on click event handler.
        /// </summary>
        /// <returns></returns>
        public IHasGetActions GetOnClick()
        {
            // This returns the stored ActionsEventHandler6 through the version-neutral
            // IHasGetActions interface, so one caller can handle every protocol version. It is
            // null when no click handler was serialized, so callers must check before reading the
            // actions.
            return OnClick;
        }
    }
}
