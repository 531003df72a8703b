/*
 * Represents a day as a number counted from DateTime.MinValue, where 1 is 1 January of year 1. It
 * converts that number to and from a DateTime and marks non-positive numbers as empty.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
    public class JulianDate
    {
        private int _julian;
        private DateTime _actualDate;
        

        public int JulianNumber
        {
            get {  return _julian; }
            // Values of zero or below set IsEmpty, and the date is clamped to day 1. For example,
            // 3 gives 3 January of year 1, while 0 and -5 both give 1 January with IsEmpty true.
            set
            {
                _julian = value;
                IsEmpty = _julian <= 0;
                _actualDate = DateTime.MinValue.AddDays(Math.Max(1, _julian) - 1);
            }
        }

        public JulianDate()
        {
            JulianNumber = 1;
        }

        public JulianDate(int julian)
        {
            JulianNumber = julian;
        }

        public JulianDate(DateTime actualDate)
        {
            // The time of day is discarded, so a date of 1 January of year 1 at any hour gives
            // number 1.
            TimeSpan x = actualDate.Date - DateTime.MinValue.Date;
            JulianNumber = (int) x.TotalDays + 1;
        }

        [XmlIgnore]
        public virtual DateTime ActualDate
        {
            get { return _actualDate; }
        }

        [XmlIgnore]
        public WeekDay DayOfWeek
        {
            // The result adds one to System.DayOfWeek, so Sunday maps to WeekDay 1 and Saturday to
            // 7.
            get { return (WeekDay)((int)ActualDate.DayOfWeek + 1); }
        }

        /// <summary>
        /// IsEmpty is publicly settable, so it can be changed independently of JulianNumber until
        /// the number is set again.
        /// </summary>
        public bool IsEmpty
        {
            get; set;
        }
    }
}
