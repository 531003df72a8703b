/*
 * Void-response action under the 201606 namespace that carries an array of SetSurveyTreatment
 * entries, with Kind SetTreatments.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationTreatmentsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetTreatments; }
        }

        #endregion

        /// <summary>
        /// The array may arrive null or empty; nothing here checks it.
        /// </summary>
        [DataMember]
        public SetSurveyTreatment[] Treatments { get; set; }
    }
}
