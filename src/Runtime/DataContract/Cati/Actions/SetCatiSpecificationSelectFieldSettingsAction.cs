/*
 * Void-response action under the 201606 namespace that carries a SetSelectFieldsSettings payload
 * and reports its Kind as SetSelectFields.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationSelectFieldSettingsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetSelectFields; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so SelectFieldSettings is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetSelectFieldsSettings SelectFieldSettings { get; set; }
    }
}
