/*
 * Defines the error raised by the CATI do-actions, which pairs a message with an integer code from
 * the constants 1 to 11. It also defines a small holder that bundles a data record with its record
 * source and session info. The error code is fixed at construction and exposed read-only through
 * ErrorCode. The constructor without a code sets it to 0, which matches none of the named
 * constants.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	public class CatiException : Exception
	{
		public const int NoCatiInstrument = 1;
		public const int NoDaybatchPresent = 2;
		public const int ErrorWhileCreatingDaybatch = 3;
        public const int ErrorWhileMakingSuperAppointment = 4;
		public const int ErrorWhileAddingRecordToDaybatch = 5;
		public const int ErrorWhileRemovingRecordFromDaybatch = 6;
        public const int ErrorWhileRevokingCase = 7;
        public const int ErrorWhileSettingDialedNumber = 8;
        public const int ErrorWhileUpdatingDaybatchEntry = 9;
        public const int NotInDaybatch = 10;
        public const int ErrorWhileGetFromDaybatch = 11;

		private int _errorCode;

		public int ErrorCode
		{
			get
			{
				return _errorCode;
			}
		}

		public CatiException(string message, int errorCode)
			: base(message)
		{
			_errorCode = errorCode;
		}

		public CatiException(string message, Exception innerException, int errorCode)
			: base(message, innerException)
		{
			_errorCode = errorCode;
		}

        public CatiException(string message, Exception innerException)
            : base(message, innerException)
        {
            _errorCode = 0;
        }
	}

	/// <summary>
	/// Holds three properties with no behavior; nothing ties them together, and each is set and
	/// read on its own.
	/// </summary>
	public class DataRecordSource
	{
		public PritaNor.Blaise.Data.DataStructure.IDataRecord DataRecord { get; set; }

		public RecordSource Source { get; set; }
        public PritaNor.Blaise.Runtime.DataContract.Session.SessionInfo2 SessionInfo { get; set; }

	}

}
