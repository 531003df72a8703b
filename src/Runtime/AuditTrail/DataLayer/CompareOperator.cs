/*
 * Comparisons a SimpleCondition makes between an event's timestamp and a given time.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public enum CompareOperator { Greater, GreaterEqual, Less, LessEqual, Equal }
}
