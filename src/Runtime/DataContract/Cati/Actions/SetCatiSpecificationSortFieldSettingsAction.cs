/*
 * Void-response action under the 201606 namespace that carries a SetSortFieldsSettings payload and
 * reports its Kind as SetSortFieldSettings.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationSortFieldSettingsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetSortFieldSettings; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so SortFieldSettings is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetSortFieldsSettings SortFieldSettings { get; set; }
    }
}
