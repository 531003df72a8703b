/*
 * Void-response action under the 201606 namespace that carries an array of SetTimeSliceSet
 * entries, with Kind SetTimeSliceSets.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationTimeSliceSetsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetTimeSliceSets; }
        }

        #endregion

        /// <summary>
        /// The array may arrive null or empty; nothing here checks it.
        /// </summary>
        [DataMember]
        public SetTimeSliceSet[] TimeSliceSets { get; set; }
    }
}
