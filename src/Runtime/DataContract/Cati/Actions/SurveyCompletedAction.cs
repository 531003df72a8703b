/*
 * Action-response action in the base Cati namespace with Kind SurveyCompleted. It carries an
 * ICatiCompletedSurvey that GetCompletedSurvey returns unchanged.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    public class SurveyCompletedAction : ActionResponseAction, ISurveyCompletedAction
    {
        #region Overrides of ActionResponseAction

        public override ActionResponseActionKind Kind
        {
            get { return ActionResponseActionKind.SurveyCompleted; }
        }

        #endregion

        #region Implementation of ISurveyCompletedAction

        /// <summary>
        /// Interface-typed, and unlike SurveyCompletedAction201603 this class declares no KnownType
        /// for the concrete survey type.
        /// </summary>
        [DataMember]
        public ICatiCompletedSurvey CompletedSurvey { get; set; }

        public ICatiCompletedSurvey GetCompletedSurvey()
        {
            return CompletedSurvey;
        }

        #endregion
    }
}
