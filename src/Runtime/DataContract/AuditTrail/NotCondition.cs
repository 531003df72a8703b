/*
 * Wraps a single operand condition as a Not node; unlike And and Or, it does not derive from
 * BinaryLogicalCondition.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class NotCondition : Condition
	{
		[DataMember]
		public Condition Argument { get; set; }

		public override ConditionKind Kind
		{
			get { return ConditionKind.Not; }
		}
	}
}
