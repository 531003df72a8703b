using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element that performs actions on a blaise layout displayer.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201511)]
    [KnownType(typeof (ButtonElement201511))]
    [KnownType(typeof (ImageElement201511))]
    [KnownType(typeof (HyperlinkElement201511))]
    public abstract class ActionsElement201511 : RunElement201511, IActionsElement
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
        public ActionsEventHandler201511 OnClick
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
            // Callers get the version-neutral IHasGetActions view of the 201511 handler instead of
            // its concrete type. A null OnClick passes straight through, so an element that was
            // serialized without a click handler yields null here.
            return OnClick;
        }
    }
}
