/*
 * Tracks a countdown whose start time is set on construction and by each Renew. IsExpired compares
 * the seconds elapsed since then, read from the local clock, with the timeout. A timeout of 0 or
 * less is expired at once. Setting TimeOutSeconds changes the length without restarting the clock.
 */
using System;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	public class TimeOutObject
	{
		private int _timeOutSeconds;
		public int TimeOutSeconds
		{
			get
			{
				return _timeOutSeconds;
			}
			set
			{
				_timeOutSeconds = value;
			}
		}

		private DateTime _startTime;

		public TimeOutObject(int timeOutSeconds)
		{
			_timeOutSeconds = timeOutSeconds;
			Renew();
		}

		private double GetElapsedSeconds()
		{
			return (DateTime.Now - _startTime).TotalSeconds;
		}

		public void Renew()
		{
			Renew(null);
		}

		public void Renew(int? timeOutSeconds)
		{
			_startTime = DateTime.Now;
			if (timeOutSeconds.HasValue)
			{
				_timeOutSeconds = timeOutSeconds.Value;
			}
		}

		public bool IsExpired()
		{
			return (GetElapsedSeconds() >= _timeOutSeconds);
		}
	}
}
