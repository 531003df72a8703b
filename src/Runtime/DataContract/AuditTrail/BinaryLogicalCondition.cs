/*
 * Holds the two operand conditions shared by And and Or nodes. Each operand can be any Condition,
 * so trees can nest.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	[KnownType(typeof(NotCondition))]
	[KnownType(typeof(OrCondition))]
	[KnownType(typeof(AndCondition))]
	public abstract class BinaryLogicalCondition : Condition
	{
		[DataMember]
		public Condition FirstArgument { get; set; }

		[DataMember]
		public Condition SecondArgument { get; set; }
	}
}
