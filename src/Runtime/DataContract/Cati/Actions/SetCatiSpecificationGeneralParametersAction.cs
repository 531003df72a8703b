/*
 * Void-response action under the 201606 namespace that carries a SetGeneralParameters payload and
 * reports its Kind as SetGeneralParameters.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationGeneralParametersAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetGeneralParameters; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so GeneralParameters is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetGeneralParameters GeneralParameters { get; set; }
    }
}
