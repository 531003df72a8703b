/*
 * Carries one recorded event, holding when it happened and its text content, both serialized as
 * data members.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class EventInfo
	{
		[DataMember]
		public virtual DateTime TimeStamp { get; set; }

		[DataMember]
		public virtual string Content { get; set; }
	}
}
