/*
 * Attribute-less event reporting the InterruptSession kind.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class InterruptSessionEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.InterruptSession;
    }
}
