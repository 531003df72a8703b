/*
 * Action-response action in the base Cati namespace whose Kind is SelectForm and whose only
 * payload is a CatiState.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    public class SelectFormAction : ActionResponseAction, ISelectFormAction
    {
        #region Overrides of ActionResponseAction

        public override ActionResponseActionKind Kind
        {
            get { return ActionResponseActionKind.SelectForm; }
        }

        #endregion

        /// <summary>
        /// Unlike SelectFormAction201603 and SelectFormAction201606, this version carries no
        /// DesiredKeyValue.
        /// </summary>
        [DataMember]
        public CatiState State { get; set; }
    }
}
