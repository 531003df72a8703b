/*
 * Discriminator returned by each event's Kind property, one member per concrete event class.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public enum EventKind
    {
        /// <summary>
        /// Values are implicit from zero in this order, so reordering changes their numbers.
        /// </summary>
        StartSession,
        EndQuestionnaire,
        InterruptSession,
        SwitchSession,
        UpdatePage,
        Action,
        EnterField,
        LeaveField,
        Classify,
        Lookup,
        SelectRecord,
        Category,
        SpecialAnswer,
        GotoUri,
        ToggleVisiblity,
        Keyboard,
        EnterFieldProperty,
        LeaveFieldProperty
    }
}
