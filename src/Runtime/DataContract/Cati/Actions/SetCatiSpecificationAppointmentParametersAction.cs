/*
 * Void-response action under the 201606 namespace that sends a SetAppointmentParameters payload
 * and reports its Kind as SetAppointmentParameters.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationAppointmentParametersAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetAppointmentParameters; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so AppointmentParameters is null when omitted by the sender.
        /// </summary>
        [DataMember]
        public SetAppointmentParameters AppointmentParameters { get; set; }
    }
}
