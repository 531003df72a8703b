/*
 * FieldEvent subclass reporting EnterField; all its serialized data is inherited.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class EnterFieldEvent : FieldEvent
    {
        public override EventKind Kind => EventKind.EnterField;
    }
}
