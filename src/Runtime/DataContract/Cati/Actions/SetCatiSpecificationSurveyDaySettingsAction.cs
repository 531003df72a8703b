/*
 * Void-response action under the 201606 namespace that carries a SetSurveyDaySettings payload and
 * reports its Kind as SetSurveyDaySettings.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationSurveyDaySettingsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetSurveyDaySettings; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so SurveyDaySettings is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetSurveyDaySettings SurveyDaySettings { get; set; }
    }
}
