/*
 * Attribute-less event that marks the end of a questionnaire.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class EndQuestionnaireEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.EndQuestionnaire;
    }
}
