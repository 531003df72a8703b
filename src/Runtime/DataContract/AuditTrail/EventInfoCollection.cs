/*
 * Groups recorded events under one instrument and session identifier pair, and serializes both
 * identifiers along with the event array.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.AuditTrail
{
	[DataContract(Namespace = "http://www.surveyvendor.example/audittrail/2013/12")]
	public class EventInfoCollection
	{
		[DataMember]
		public virtual Guid InstrumentId { get; set; }

		[DataMember]
		public virtual Guid SessionId { get; set; }

		[DataMember]
		public virtual EventInfo[] Events { get; set; }
	}
}
