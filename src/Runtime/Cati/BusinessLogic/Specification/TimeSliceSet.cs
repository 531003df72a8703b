using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    /// <summary>
    /// Time slice set.
    /// </summary>
    public class TimeSliceSet
    {
        private CatiSpecification _parent;
        /// <summary>
        /// While true, property changes raise no events.
        /// </summary>
        private bool _holdEvents;
        private string _code;
        private string _name;
        private bool _forFirstCall;
        private bool _sameDay;

        /// <summary>
        /// Passes the parent down to each slice so slice edits report to the same specification.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (this.Slices != null)
            {
                foreach (var ts in Slices)
                {
                    ts.SetParent(parent);
                }
            }
        }

        /// <summary>
        /// Fires the changed.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && !_holdEvents)
            {
                _parent.FireChanged(propertyName);
            }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (value != _code)
                {
                    _code = value;
                    FireChanged("Code");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    FireChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [for first call].
        /// </summary>
        /// <value>
        /// <c>true</c> if [for first call]; otherwise, <c>false</c>.
        /// </value>
        public bool ForFirstCall
        {
            get
            {
                return _forFirstCall;
            }
            set
            {
                if (value != _forFirstCall)
                {
                    _forFirstCall = value;
                    FireChanged("ForFirstCall");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [same day].
        /// </summary>
        /// <value>
        /// <c>true</c> if [same day]; otherwise, <c>false</c>.
        /// </value>
        public bool SameDay
        {
            get
            {
                return _sameDay;
            }
            set
            {
                if (value != _sameDay)
                {
                    _sameDay = value;
                    FireChanged("SameDay");
                }
            }
        }

        /// <summary>
        /// Gets or sets the slices.
        /// </summary>
        /// <value>
        /// The slices.
        /// </value>
        public List<TimeSlice> Slices
        {
            get;
            set;
        }

        /// <summary>
        /// Creates the time slice.
        /// </summary>
        /// <param name="initStartTime">if set to <c>true</c> [init start time].</param>
        /// <param name="autoAdd"></param>
        /// <returns></returns>
        public TimeSlice CreateTimeSlice(bool initStartTime = true, bool autoAdd = true)
        {
            var result = new TimeSlice();
            // Finds the latest end time among existing slices; -1 means there are none.
            int lastEndTime = -1;
            foreach (var ts in Slices)
            {
                if (ts.EndTime > lastEndTime)
                {
                    lastEndTime = ts.EndTime;
                }
            }

            // A new slice starts and ends where the latest one ends, giving a zero-length slice to
            // widen; e.g. slices ending at 600 and 720 start the new one at 720.
            if (initStartTime && lastEndTime >= 0)
            {
                result.StartTime = lastEndTime;
                result.EndTime = lastEndTime;
            }

            if (autoAdd)
            {
                result.SetParent(this._parent);
                Slices.Add(result);
                FireChanged("TimeSlice");
            }

            return result;
        }

        public void AddTimeSlice(TimeSlice timeSlice)
        {
            timeSlice.SetParent(this._parent);
            Slices.Add(timeSlice);
            FireChanged("TimeSlice");
        }

        /// <summary>
        /// Raises no change event, unlike AddTimeSlice; RemoveTimeSliceSet raises a single event
        /// itself.
        /// </summary>
        public void RemoveTimeSlice(TimeSlice timeSlice)
        {
            if (Slices.Contains(timeSlice))
            {
                timeSlice.SetParent(null);
                Slices.Remove(timeSlice);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSliceSet"/> class.
        /// </summary>
        public TimeSliceSet()
        {
            try
            {
                this._holdEvents = true;
                Slices = new List<TimeSlice>();
            }
            finally
            {
                this._holdEvents = false;
            }
        }

        public List<TimeSlice> AvailableSlices(WeekDay day)
        {
            // Slices without the day are skipped, and the result is sorted by start time.
            return Slices.Where(slice => slice.WeekDays.Contains(day)).OrderBy(ts => ts.StartTime).ToList();
        }

        public bool OverlapsWithExistingSlices(TimeSlice newTimeSlice)
        {
            bool result = false;

            // Days is read as seven positions of '0'/'1', one per weekday; a shorter non-empty
            // string makes Substring throw.
            for (int pos = 0; pos <= 6; pos++)
            {
                // Half-open ranges: a slice ending exactly where another starts, such as 600-720
                // and 720-800, does not overlap. The slice itself is excluded so it can be checked
                // in place.
                if (!String.IsNullOrEmpty(newTimeSlice.Days) && newTimeSlice.Days.Substring(pos, 1) == "1" &&
                    Slices.Any(x => x != newTimeSlice && !String.IsNullOrEmpty(x.Days) && x.Days.Substring(pos, 1) == "1" && ((x.StartTime >= newTimeSlice.StartTime && x.StartTime < newTimeSlice.EndTime) || (x.EndTime > newTimeSlice.StartTime && x.EndTime <= newTimeSlice.EndTime) || (x.StartTime <= newTimeSlice.StartTime && x.EndTime >= newTimeSlice.EndTime))))
                {
                    result = true;
                }

            }

            return result;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.Code;
        }


        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public static void Copy(TimeSliceSet from, TimeSliceSet to)
        {
            to.Name = from.Name;
            to.Code = from.Code;
            to.ForFirstCall = from.ForFirstCall;
            to.SameDay = from.SameDay;
            // Slices are appended to what the target already holds, as new copies; the target is
            // not cleared.
            foreach (var slice in from.Slices)
            {
                var timeslice = new TimeSlice();
                TimeSlice.Copy(slice, timeslice);
                to.Slices.Add(timeslice);
            }
        }
    }
}
