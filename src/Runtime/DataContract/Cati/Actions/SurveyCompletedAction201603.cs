/*
 * Action-response action under the 201603 namespace with Kind SurveyCompleted. It carries an
 * interface-typed completed survey that GetCompletedSurvey returns as is.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    [KnownType(typeof(CatiCompletedSurvey201603))]
    public class SurveyCompletedAction201603 : ActionResponseAction201603, ISurveyCompletedAction
    {
        #region Overrides of ActionResponseAction

        public override ActionResponseActionKind Kind
        {
            get { return ActionResponseActionKind.SurveyCompleted; }
        }

        #endregion

        #region Implementation of ISurveyCompletedAction

        [DataMember]
        public ICatiCompletedSurvey CompletedSurvey { get; set; }

        public ICatiCompletedSurvey GetCompletedSurvey()
        {
            return CompletedSurvey;
        }

        #endregion
    }
}
