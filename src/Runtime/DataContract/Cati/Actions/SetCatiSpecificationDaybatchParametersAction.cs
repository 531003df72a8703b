/*
 * Void-response action under the 201606 namespace that carries a SetDaybatchParameters payload and
 * reports its Kind as SetDaybatchParameters.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationDaybatchParametersAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetDaybatchParameters; }
        }

        #endregion

        /// <summary>
        /// No default is assigned; a missing payload deserializes as null.
        /// </summary>
        [DataMember]
        public SetDaybatchParameters DaybatchParameters { get; set; }
    }
}
