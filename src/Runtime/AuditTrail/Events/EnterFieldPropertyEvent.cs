/*
 * FieldPropertyEvent subclass reporting EnterFieldProperty; its name and value are inherited.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class EnterFieldPropertyEvent : FieldPropertyEvent
    {
        public override EventKind Kind => EventKind.EnterFieldProperty;
    }
}
