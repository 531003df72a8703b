/*
 * Describes removing one case, identified by its primary key, as a void-response CATI action
 * serialized under the 201606 contract namespace. GetPrimaryKeyValue returns the serialized
 * PrimaryKeyValue unchanged.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class RemoveFromDaybatchAction201606 : VoidResponseAction201606, IHasActor, IHasGetPrimaryKeyValue
    {
        #region Implementation of IHasGetPrimaryKeyValue

        /// <summary>
        /// Stored as the sender supplied it; a null or empty key is not rejected here.
        /// </summary>
        [DataMember]
        public string PrimaryKeyValue { get; set; }

        #endregion

        #region Overrides of VoidResponseAction

        /// <summary>
        /// Kind has no DataMember, so it is never serialized; after deserialization the concrete
        /// type alone yields RemoveFromDaybatch.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.RemoveFromDaybatch; }
        }

        #endregion

        #region Implementation of IHasGetPrimaryKeyValue

        public string GetPrimaryKeyValue()
        {
            return PrimaryKeyValue;
        }

        #endregion
    }
}
