/*
 * Describes one calling window: a seven-character day mask, start and end times, and a maximum
 * number of tries, reporting each real change to the owning CatiSpecification once SetParent has
 * linked it. The mask holds '1' for an included day and '0' otherwise, in the Sunday-first order
 * that SetDays writes. WeekDays turns the mask into WeekDay values, and the static helpers convert
 * between the mask and a comma-separated list of day names from DateTimeNames.ShortestDayNames.
 */
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    #endregion
    public class TimeSlice
    {
        private CatiSpecification _parent;

        private string _days;

        private int _startTime;

        private int _endTime;

        private int _maxTry;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public TimeSlice()
        {
            // MaxTry starts at 1 and is assigned to the field, so no event fires.
            _maxTry = 1;
        }

        public string Days
        {
            get
            {
                return _days;
            }
            set
            {
                if (value != _days)
                {
                    _days = value;
                    this.FireChanged("Days");
                }
            }
        }

        public int StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (value != _startTime)
                {
                    _startTime = value;
                    this.FireChanged("StartTime");
                }
            }
        }

        public int EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (value != _endTime)
                {
                    _endTime = value;
                    this.FireChanged("EndTime");
                }
            }
        }

        public int MaxTry
        {
            get
            {
                return _maxTry;
            }
            set
            {
                if (value != _maxTry)
                {
                    _maxTry = value;
                    this.FireChanged("MaxTry");
                }
            }
        }

        /// <summary>
        /// Rebuilt on each read and excluded from XML, since it derives from Days.
        /// </summary>
        [XmlIgnore]
        public List<WeekDay> WeekDays
        {
            get
            {
                List<WeekDay> weekDays = new List<WeekDay>();
                if (!string.IsNullOrEmpty(this.Days))
                {

                    // Reads at most seven characters, so a longer mask is cut short and a shorter
                    // one yields only the days it covers; any character other than '1' means the
                    // day is off.
                    for (int day = 0; day < Math.Min(Days.Length, 7); day++)
                    {
                        if (Days[day] == '1')
                        {
                            // Position 0 maps to WeekDay value 1 and position 6 to value 7; for
                            // example, "0111110" yields values 2 through 6.
                            weekDays.Add((WeekDay)(day + 1));
                        }
                    }
                }
                return weekDays;
            }
        }

        public static void Copy(TimeSlice from, TimeSlice to)
        {
            to.Days = from.Days;
            to.EndTime = from.EndTime;
            to.StartTime = from.StartTime;
            to.MaxTry = from.MaxTry;
        }

        /// <summary>
        /// Only a mask of exactly seven characters is read; any other length, or null, returns an
        /// empty string. Example: "1000001" gives the names at positions 0 and 6 joined by a comma.
        /// </summary>
        public static string GetListOfDays(string days)
        {
            List<string> list = new List<string>();
            if (!string.IsNullOrEmpty(days) && days.Length == 7)
            {
                for (int i = 0; i <= 6; i++)
                {
                    if (days.Substring(i, 1) == "1")
                    {
                        list.Add(DateTimeNames.ShortestDayNames[i]);
                    }
                }
            }
            return String.Join(",", list);
        }

        /// <summary>
        /// Writes one character per entry of ShortestDayNames: '1' when that name appears anywhere
        /// in days as a substring, otherwise '0'. The output length therefore follows that array,
        /// not the input.
        /// </summary>
        public static string ConvertToWeekDaysString(string days)
        {
            string weekDays = string.Empty;
            foreach (string day in DateTimeNames.ShortestDayNames)
            {
                if (days.Contains(day))
                {
                    weekDays += "1";
                }
                else
                {
                    weekDays += "0";
                }
            }

            return weekDays;
        }

        public void SetDays(bool sunday, bool monday, bool tuesday, bool wednesday, bool thursday, bool friday, bool saturday)
        {
            // Goes through the Days setter, so the parent is notified only when the mask differs;
            // all true gives "1111111".
            this.Days = (sunday ? "1" : "0") + (monday ? "1" : "0") + (tuesday ? "1" : "0") + (wednesday ? "1" : "0") + (thursday ? "1" : "0") + (friday ? "1" : "0") + (saturday ? "1" : "0");
        }

        /// <summary>
        /// Returns the raw mask, for example "0111110", or null when Days was never set.
        /// </summary>
        public override string ToString()
        {
            return this.Days;
        }
    }
}
