using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents an action to be performed on a survey.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201412)]
    public class SuppressSignalAction5 : Action5, ISuppressSignalAction
    {
        /// <summary>
        /// Gets the kind of action.
        /// </summary>
        /// <value>The kind of action.</value>
        public override ActionKind5 Kind
        {
            get
            {
                // Kind is fixed by the class and is not serialized. The action carries only
                // CheckName, the check whose signal is suppressed.
                return ActionKind5.SuppressSignal;
            }
        }

         /// <summary>
         /// Gets or sets the name of the check whose signal is suppressed.
         /// </summary>
         /// <value>The name of the check.</value>
        [DataMember]
        public string CheckName { get; set; }
    }
}
