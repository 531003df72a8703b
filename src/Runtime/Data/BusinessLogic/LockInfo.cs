/*
 * Records which lock holder (LockID) owns one data item (DataID), with expiry timing inherited
 * from TimeOutObject. The two-argument constructor uses LOCK_TIME_OUT_SECONDS, which is static but
 * not readonly, so it can be changed at run time.
 */
using PritaNor.Blaise.Data.Provider;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	internal class LockInfo : TimeOutObject
	{
		internal static int LOCK_TIME_OUT_SECONDS = 300;

		private string _dataID;
		internal string DataID
		{
			get
			{
				return _dataID;
			}
			set
			{
				_dataID = value;
			}
		}

		private string _lockID;
		internal string LockID
		{
			get
			{
				return _lockID;
			}
			set
			{
				_lockID = value;
			}
		}

		internal LockInfo(string dataID, string lockID) 
            : this(dataID, lockID, LOCK_TIME_OUT_SECONDS)
		{
		}

		internal LockInfo(string dataID, string lockID, int timeOutSeconds) 
            : base(timeOutSeconds)
		{
			_dataID = dataID;
			_lockID = lockID;
		}
	}
}
