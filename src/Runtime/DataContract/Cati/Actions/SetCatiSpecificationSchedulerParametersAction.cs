/*
 * Void-response action under the 201606 namespace that carries a SetSchedulerParameters payload
 * and reports its Kind as SetSchedulerParameters.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationSchedulerParametersAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetSchedulerParameters; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so SchedulerParameters is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetSchedulerParameters SchedulerParameters { get; set; }
    }
}
