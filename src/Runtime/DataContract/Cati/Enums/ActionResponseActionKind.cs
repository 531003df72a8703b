/*
 * Kinds of action-response action, either a completed survey or a form selection.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    public enum ActionResponseActionKind
    {
        SurveyCompleted,
        SelectForm
    }
}
