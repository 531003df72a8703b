using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents an action to be performed on a survey implying the showcustompage.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201606)]
    public class ShowCustomPageAction201606 : Action201606, IShowCustomPageAction
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>The kind.</value>
        public override ActionKind201606 Kind
        {
            get
            {
                // Kind is fixed by the class and is not serialized. The only data this action
                // carries is PageKindName, which names the custom page to open.
                return ActionKind201606.ShowCustomPage;
            }
        }

        /// <summary>
        /// Gets or sets the page kind name of the custom page to be opened.
        /// </summary>
        /// <value>The page kind name.</value>
        [DataMember]
        public string PageKindName
        {
            get;
            set;
        }
    }
}
