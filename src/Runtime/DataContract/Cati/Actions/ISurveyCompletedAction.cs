/*
 * Action-response action that returns an ICatiCompletedSurvey through GetCompletedSurvey.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISurveyCompletedAction : IActionResponseAction
    {
        ICatiCompletedSurvey GetCompletedSurvey();
    }
}
