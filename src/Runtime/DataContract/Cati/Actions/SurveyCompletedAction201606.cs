/*
 * Action-response action under the 201606 namespace with Kind SurveyCompleted. It carries a
 * concrete CatiCompletedSurvey201606 and exposes it through ISurveyCompletedAction.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SurveyCompletedAction201606 : ActionResponseAction201606, ISurveyCompletedAction
    {
        #region Overrides of ActionResponseAction

        public override ActionResponseActionKind Kind
        {
            get { return ActionResponseActionKind.SurveyCompleted; }
        }

        #endregion

        #region Implementation of ISurveyCompletedAction

        /// <summary>
        /// Typed as the concrete class, so the serializer needs no KnownType entry on this class to
        /// read it.
        /// </summary>
        [DataMember]
        public CatiCompletedSurvey201606 CompletedSurvey { get; set; }

        /// <summary>
        /// Returns the concrete survey as ICatiCompletedSurvey, or null when none was sent.
        /// </summary>
        public ICatiCompletedSurvey GetCompletedSurvey()
        {
            return CompletedSurvey;
        }

        #endregion
    }
}
