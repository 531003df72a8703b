/*
 * Void-response action under the 201606 namespace with the same PrimaryKeyValue and NewStatusCode
 * members and getters as SetFormStatusAction, but based on VoidResponseAction201606.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetFormStatusAction201606 : VoidResponseAction201606, ISetFormStatusAction
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetFormStatus; }
        }

        #endregion

        /// <summary>
        /// PrimaryKeyValue and NewStatusCode are plain strings; nothing here validates them or
        /// requires both to be set.
        /// </summary>
        [DataMember]
        public string PrimaryKeyValue { get; set; }

        [DataMember]
        public string NewStatusCode { get; set; }

        /// <summary>
        /// These getters give ISetFormStatusAction callers the serialized values as they are.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            return PrimaryKeyValue;
        }

        public string GetNewStatusCode()
        {
            return NewStatusCode;
        }
    }
}
