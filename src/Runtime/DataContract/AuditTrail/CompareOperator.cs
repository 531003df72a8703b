/*
 * Lists the comparisons a simple condition can carry; EnumMember serializes each value by its
 * name.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public enum CompareOperator
	{
		[EnumMember]
		Greater,
		[EnumMember]
		GreaterEqual,
		[EnumMember]
		Less,
		[EnumMember]
		LessEqual,
		[EnumMember]
		Equal
	}
}
