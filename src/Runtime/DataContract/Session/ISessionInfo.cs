/*
 * Declares the read-write data a session record carries: identity, instrument, key value, content
 * bytes, timestamps and entry state.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Session
{
	public interface ISessionInfo
	{
		Guid Id { get; set; }
		string InstrumentName { get; set; }
		string PrimaryKeyValue { get; set; }
		byte[] Content { get; set; }
		DateTime Creation { get; set; }
		DateTime LastModification { get; set; }
		string DataEntryState { get; set; }
	}
}
