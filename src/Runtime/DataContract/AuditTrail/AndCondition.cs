/*
 * Marks a two-operand logical condition as an And node; its Kind is fixed and not serialized.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class AndCondition : BinaryLogicalCondition
	{
		public override ConditionKind Kind
		{
			get { return ConditionKind.And; }
		}
	}
}
