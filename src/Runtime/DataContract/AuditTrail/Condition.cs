/*
 * Root of a serializable condition tree; the KnownType entries let the serializer accept each
 * listed subclass where a Condition is declared.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	[KnownType(typeof(AndCondition))]
	[KnownType(typeof(NotCondition))]
	[KnownType(typeof(OrCondition))]
	[KnownType(typeof(BinaryLogicalCondition))]
	[KnownType(typeof(SimpleCondition))]
	public abstract class Condition
	{
		/// <summary>
		/// Not a data member, so each subclass returns its own fixed value.
		/// </summary>
		public abstract ConditionKind Kind { get; }
	}
}
