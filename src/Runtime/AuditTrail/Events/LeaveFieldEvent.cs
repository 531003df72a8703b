/*
 * FieldEvent subclass reporting LeaveField; all its serialized data is inherited.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class LeaveFieldEvent : FieldEvent
    {
        public override EventKind Kind => EventKind.LeaveField;
    }
}
