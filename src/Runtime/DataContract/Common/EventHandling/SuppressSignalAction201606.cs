using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents an action to be performed on a survey.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201606)]
    public class SuppressSignalAction201606 : Action201606, ISuppressSignalAction
    {
        /// <summary>
        /// Gets the kind of action.
        /// </summary>
        /// <value>The kind of action.</value>
        public override ActionKind201606 Kind
        {
            get
            {
                // Kind is fixed by the class and is not serialized. The action carries only
                // CheckName, the check whose signal is suppressed.
                return ActionKind201606.SuppressSignal;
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
