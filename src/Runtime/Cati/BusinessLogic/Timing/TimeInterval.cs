/*
 * Represents a time of day as a minute-based interval number from 1 to MaxIntervalLength, which
 * defaults to 1440. It derives a Time value on DateTime.MinValue's date and marks non-positive
 * input as empty while still clamping it into range.
 */
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
    public class TimeInterval
    {
        private int _interval;
        /// <summary>
        /// Each interval is one minute long, so the division by this constant leaves minute counts
        /// unchanged.
        /// </summary>
        private const int IntervalLength = 1;
        private DateTime _time;

        public bool IsEmpty
        {
            get;
            set;
        }

        public int Interval
        {
            get
            {
                return _interval;
            } 
            set
            {
                // The raw value decides emptiness before clamping. For example, 0 gives IsEmpty
                // true, Interval 1 and Time 00:00. A value of 1500 clamps to 1440, giving Time
                // 23:59.
                IsEmpty = value <= 0;
                _interval = Math.Min(Math.Max(value, 1), MaxIntervalLength());
                _time = DateTime.MinValue.AddMinutes(_interval - 1);
            }
        }

        public DateTime Time
        {
            get
            {
                return _time;
            }
        }

        public TimeInterval()
        {
            // Interval 1 would normally set IsEmpty false, so it is set back to true afterwards.
            Interval = 1;
            IsEmpty = true;
        }

        public TimeInterval(int interval)
        {
            Interval = interval;
        }

        public TimeInterval(DateTime time)
        {
            TimeSpan span = time - new DateTime(time.Year, time.Month, time.Day);
            // Seconds are ignored, and midnight is interval 1. For example, 09:30 gives 9*60+30+1
            // = 571, whose Time is 09:30.
            var minutes = time.Hour*60 + time.Minute + 1;
            Interval = (int) Math.Ceiling((decimal) minutes/IntervalLength);
        }

        public static TimeInterval FromMinutes(int minutes)
        {
            // Unlike the DateTime constructor, no one is added here. For example, FromMinutes(570)
            // gives interval 570, Time 09:29, and 0 gives an empty interval.
            var intervalIndex = (int)Math.Ceiling((decimal)minutes / IntervalLength);
            return new TimeInterval(intervalIndex);
        }

        /// <summary>
        /// This is virtual, so a subclass can change the upper bound the Interval setter clamps to.
        /// </summary>
        public virtual int MaxIntervalLength()
        {
            return 1440; // Minutes/Day
        }

    }
}
