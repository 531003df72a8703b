/*
 * Read accessors for one logged event, with event type and status exposed as plain ints.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
	public interface IEventRecord
	{
		long GetLogId();

		DateTime GetLogDate();

		int GetEventType();

		string GetActionType();

		bool GetActionSucceeded();

		Guid GetInstrumentId();

		string GetPrimaryKeyValue();

		int GetStatus();

		string GetInterviewer();

		string GetMessage();
	}
}
