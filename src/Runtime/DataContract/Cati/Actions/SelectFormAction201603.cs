/*
 * Action-response action for the SelectForm kind under the 201603 namespace. Besides the
 * CatiState, it carries a DesiredKeyValue that satisfies IHasDesiredKeyValue.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    public class SelectFormAction201603 : ActionResponseAction201603, ISelectFormAction, IHasDesiredKeyValue
    {
        #region Overrides of ActionResponseAction

        public override ActionResponseActionKind Kind
        {
            get { return ActionResponseActionKind.SelectForm; }
        }

        #endregion

        [DataMember]
        public CatiState State { get; set; }

        /// <summary>
        /// Serialized as a plain string; null or empty values are not rejected here.
        /// </summary>
        [DataMember]
        public string DesiredKeyValue { get; set; }
    }
}
