/*
 * Tags each condition node type, as returned by Condition.Kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	public enum ConditionKind
	{
		Simple,
		Not,
		And,
		Or
	}
}
