/*
 * Leaf of the condition tree, pairing a timestamp with a comparison operator; both are serialized,
 * while Kind is fixed as Simple.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class SimpleCondition : Condition
	{
		[DataMember]
		public DateTime TimeStamp { get; set; }

		[DataMember]
		public CompareOperator CompareOperator { get; set; }

		public override ConditionKind Kind
		{
			get { return ConditionKind.Simple; }
		}
	}
}
