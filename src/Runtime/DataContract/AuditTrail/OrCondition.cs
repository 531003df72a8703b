/*
 * Marks a two-operand logical condition as an Or node; its Kind is fixed and not serialized.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class OrCondition : BinaryLogicalCondition
	{
		public override ConditionKind Kind
		{
			get { return ConditionKind.Or; }
		}
	}
}
