/*
 * Node kinds of a filter tree: timestamp comparison, negation, conjunction, disjunction.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public enum ConditionKind{Simple, Not, And, Or }
}
