/*
 * Holds the survey calendar, a list of SurveyDay entries plus a flag allowing calls past midnight,
 * and answers date questions against it. ActiveSurveyDays underlies every query: it keeps days
 * that are active and not global. The first-day, last-day, next-day, interview-day and day-count
 * queries all work from that filtered list. SetParent links the collection and its existing days
 * to one CatiSpecification; only AllowPastMidnightCalling reports changes here, and list edits
 * report nothing.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{

    #region Using Directives

    using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    #endregion
    public class SurveyDaysCollection
    {
        private CatiSpecification _parent;

        private bool _holdEvents;

        private bool _allowPastMidnightCalling;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (this.SurveyDays != null)
            {
                foreach (SurveyDay sd in SurveyDays)
                {
                    sd.SetParent(parent);
                }
            }
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && _holdEvents == false)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public SurveyDaysCollection()
        {
            try
            {
                _holdEvents = true;
                this.SurveyDays = new List<SurveyDay>();
            }
            finally
            {
                _holdEvents = false;
            }
        }

        public bool AllowPastMidnightCalling
        {
            get { return _allowPastMidnightCalling; }
            set
            {
                if (value != _allowPastMidnightCalling)
                {
                    _allowPastMidnightCalling = value;
                    FireChanged("AllowPastMidnightCalling");
                }
            }
        }

        public List<SurveyDay> SurveyDays { get; set; }

        /// <summary>
        /// Returns null, not an empty list, when no day qualifies, so every caller must check for
        /// null; otherwise it returns a new list in the order of SurveyDays.
        /// </summary>
        public List<SurveyDay> ActiveSurveyDays()
        {
            var activeSurveyDays = this.SurveyDays.Where(sd => sd.Active && sd.Global == false);
            if ((activeSurveyDays != null) && activeSurveyDays.Any())
            {
                return activeSurveyDays.ToList();
            }

            return null;
        }

        /// <summary>
        /// Orders the active days by Julian number, so the earliest date wins whatever its place in
        /// the list; null when no day is active.
        /// </summary>
        [XmlIgnore]
        public SurveyDay FirstSurveyDay
        {
            get
            {
                List<SurveyDay> days = this.ActiveSurveyDays();

                if ((days != null) && (days.Count > 0))
                {
                    return this.ActiveSurveyDays().OrderBy(day => day.Date.JulianNumber).First();
                }

                return null;
            }
        }

        /// <summary>
        /// The latest active date by Julian number, or null when no day is active.
        /// </summary>
        [XmlIgnore]
        public SurveyDay LastSurveyDay
        {
            get
            {
                List<SurveyDay> days = this.ActiveSurveyDays();

                if ((days != null) && (days.Count > 0))
                {
                    return days.OrderBy(day => day.Date.JulianNumber).Last();
                }

                return null;
            }
        }

        /// <summary>
        /// The next day is the entry after the matching date in the filtered list's own order,
        /// which follows SurveyDays and is not sorted here. Returns null when there are no active
        /// days or the match is the last entry.
        /// </summary>
        public SurveyDay NextDay(JulianDate julianDate)
        {
            List<SurveyDay> activeDays = this.ActiveSurveyDays();

            if (activeDays != null)
            {
                int i = activeDays.FindIndex(sd => sd.Date.JulianNumber == julianDate.JulianNumber);
                if ((i + 1) < activeDays.Count)
                {
                    return activeDays[i + 1];
                }
            }

            return null;
        }

        /// <summary>
        /// Counts interview days in the inclusive Julian range. When weekDays is given, only days
        /// whose weekday is in it count; null means any weekday, an empty list counts nothing, and
        /// an endDate below beginDate gives 0. Example: with active days 101 and 103, the range 100
        /// to 106 and weekDays null, the result is 2.
        /// </summary>
        public int NumberOfPreferenceDaysFrom(int beginDate, int endDate, List<WeekDay> weekDays = null)
        {
            int result = 0;
            for (int julianDay = beginDate; julianDay <= endDate; julianDay++)
            {
                JulianDate date = new JulianDate(julianDay);

                if (this.IsInterviewDay(julianDay))
                {
                    if (weekDays == null || weekDays.Contains(date.DayOfWeek))
                    {
                        result = result + 1;
                    }
                }
            }

            return result;
        }

        public int NumberOfPreferenceDaysFrom(JulianDate beginDate, JulianDate endDate, List<WeekDay> weekDays = null)
        {
            return this.NumberOfPreferenceDaysFrom(beginDate.JulianNumber, endDate.JulianNumber, weekDays);
        }

        /// <summary>
        /// False when there are no active days; global or inactive entries never count even if
        /// their date matches.
        /// </summary>
        public bool IsInterviewDay(int julianNumber)
        {
            List<SurveyDay> days = this.ActiveSurveyDays();
            if (days == null)
            {
                return false;
            }

            return days.Any(sd => sd.Date.JulianNumber == julianNumber);
        }

        public bool IsInterviewDay(JulianDate date)
        {
            return this.IsInterviewDay(date.JulianNumber);
        }
    }
}
