/*
 * Void-response action under the 201606 namespace that carries an array of SetFieldSelectionItem
 * entries, with Kind SetFieldSelection.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Security.Shared;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    [ObjectAuthorize(ActionPrefix = "CATI.setfieldselection")]
    public class SetCatiSpecificationFieldSelectionAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetFieldSelection; }
        }

        #endregion

        /// <summary>
        /// The array may arrive null or empty; no length or content check happens here.
        /// </summary>
        [DataMember]
        public SetFieldSelectionItem[] FieldSelectionItems { get; set; }
    }
}
