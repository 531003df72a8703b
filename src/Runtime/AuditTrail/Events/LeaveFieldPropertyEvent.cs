/*
 * FieldPropertyEvent subclass reporting LeaveFieldProperty; its name and value are inherited.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class LeaveFieldPropertyEvent : FieldPropertyEvent
    {
        public override EventKind Kind => EventKind.LeaveFieldProperty;
    }
}
