/*
 * Root of the condition types; each concrete subclass reports its ConditionKind.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public abstract class Condition
    {
        public abstract ConditionKind Kind { get; }
    }
}
