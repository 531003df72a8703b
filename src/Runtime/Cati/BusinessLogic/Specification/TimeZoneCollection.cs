using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TimeZone = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.TimeZone;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{

    /// <summary>
    /// Time zone collection
    /// </summary>
    public class TimeZoneCollection
    {

        private CatiSpecification _parent;
        private bool _holdEvents;
        private int _appointmentGrace;
        private int _doNotCallAfter;
        private int _doNotCallBefore;
        private string _serverTimeZoneId;

        /// <summary>
        /// Rewires every contained time zone so their edits report to the new parent.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (TimeZones != null)
            {
                foreach (var tz in TimeZones)
                {
                    tz.SetParent(parent);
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
        /// Initializes a new instance of the <see cref="TimeZoneCollection"/> class.
        /// </summary>
        public TimeZoneCollection()
        {
            // Events are held so default values never raise changes; the flag is reset even if a
            // default throws.
            try
            {
                this._holdEvents = true;
                AppointmentGrace = 0;
                // Both do-not-call limits are minutes of the day, so 541 and 1261 are the default
                // bounds.
                DoNotCallBefore = 541 ;
                DoNotCallAfter = 1261 ;
                TimeZones = new List<TimeZone>();
                // Defaults to the device's local zone id.
                ServerTimeZoneId = TimeZoneInfo.Local.Id;
            }
            finally
            {
                this._holdEvents = false;
            }
        }

        /// <summary>
        /// Gets or sets the appointment grace. Holds how many minutes you should not call before an appointment starts.
        /// </summary>
        /// <value>
        /// The appointment grace.
        /// </value>
        public int AppointmentGrace
        {
            get
            {
                return _appointmentGrace;
            }
            set
            {
                if (value != _appointmentGrace)
                {
                    _appointmentGrace = value;
                    FireChanged("AppointmentGrace");
                }
            }
        }

        /// <summary>
        /// Gets or sets the do not call after in minutes of the day.
        /// </summary>
        /// <value>
        /// The do not call after.
        /// </value>
        /// <remarks>Can exceed 1439 (for example: 2380 is possible)</remarks>
        public int DoNotCallAfter
        {
            get
            {
                return _doNotCallAfter;
            }
            set
            {
                if (value != _doNotCallAfter)
                {
                    _doNotCallAfter = value;
                    FireChanged("DoNotCallAfter");
                }
            }
        }

        /// <summary>
        /// Gets or sets the do not call before in minutes of the day.
        /// </summary>
        /// <value>
        /// The do not call before.
        /// </value>
        public int DoNotCallBefore
        {
            get
            {
                return _doNotCallBefore;
            }
            set
            {
                if (value != _doNotCallBefore)
                {
                    _doNotCallBefore = value;
                    FireChanged("DoNotCallBefore");
                }
            }
        }

        /// <summary>
        /// Gets or sets the time zones.
        /// </summary>
        /// <value>
        /// The time zones.
        /// </value>
        public List<TimeZone> TimeZones
        {
            get;
            set;
        }

        /// <summary>
        /// Creates the time zone.
        /// </summary>
        /// <param name="suggestTimeZone">if set to <c>true</c> [suggest time zone].</param>
        /// <returns></returns>
        public TimeZone CreateTimeZone(bool suggestTimeZone = false, bool autoAdd = true)
        {
            var result = new TimeZone();

            if (autoAdd)
            {
                // Attached before naming, so the suggested name fires a Name change on the parent.
                result.SetParent(this._parent);

                if (suggestTimeZone)
                {
                    // The suggestion is stored as the Name, taken from StandardName values.
                    result.Name = SuggestTimeZone();
                }
                TimeZones.Add(result);
                FireChanged("TimeZones");
            }
            return result;
        }

        public void AddTimeZone(TimeZone timeZone)
        {
            timeZone.SetParent(this._parent);
            TimeZones.Add(timeZone);
            FireChanged("TimeZones");
        }

        /// <summary>
        /// Detached before removal so later edits to the removed zone raise no events.
        /// </summary>
        public bool RemoveTimeZone(TimeZone timeZone)
        {
            if (TimeZones.Contains(timeZone))
            {
                timeZone.SetParent(null);
                bool foundTimeZone = TimeZones.Remove(timeZone);
                FireChanged("TimeZones");
                return foundTimeZone;
            }
            return false;
        }       

        /// <summary>
        /// Gets or sets the server time zone id.
        /// </summary>
        /// <value>
        /// The server time zone id.
        /// </value>
        public string ServerTimeZoneId
        {
            get
            {
                return _serverTimeZoneId;
            }
            set
            {
                if (value != _serverTimeZoneId)
                {
                    _serverTimeZoneId = value;
                    FireChanged("ServerTimeZoneId");
                }
            }
        }

        /// <summary>
        /// Gets the server time zone.
        /// </summary>
        /// <value>
        /// The server time zone.
        /// </value>
        [XmlIgnore]
        public TimeZoneInfo ServerTimeZone
        {
            get
            {
                // Looks the stored id up on each access; an id unknown to the device makes the
                // lookup throw.
                return TimeZoneInfo.FindSystemTimeZoneById(ServerTimeZoneId);
            }
        }

        /// <summary>
        /// Determines whether [is unique name] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if [is unique name] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUniqueName(String name)
        {
            // A null TimeZones list reports the name as not unique.
            return TimeZones != null && !TimeZones.Any(x => !String.IsNullOrEmpty(x.Name) && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether [is unique code] [the specified code].
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>
        /// 	<c>true</c> if [is unique code] [the specified code]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUniqueCode(String code)
        {
            return TimeZones != null && !TimeZones.Any(x => !String.IsNullOrEmpty(x.Code) && x.Code.Equals(code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Suggests the time zone.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Takes into account the other time zones in the list to decide on the suggested name</remarks>
        private String SuggestTimeZone()
        {
            if (TimeZones != null && TimeZones.Count > 0)
            {
                var systemTimeZones = TimeZoneInfo.GetSystemTimeZones().ToList();

                var workZones = new List<TimeZoneInfo>();
                var alreadyUsedTimeZoneNames = new List<String>();

                // Start values so the first known zone replaces both bounds.
                var minUtcOffset = new TimeSpan(23, 59, 59);
                var minTimeZoneName = String.Empty;
                var maxUtcOffset = new TimeSpan(-23, 59, 59);
                var maxTimeZoneName = String.Empty;

                foreach (var tz in TimeZones)
                {
                    // Names are matched against system standard names or ids; unmatched names are
                    // skipped.
                    var systemTimeZone = systemTimeZones.FirstOrDefault(x => x.StandardName == tz.Name || x.Id == tz.Name);
                    if (systemTimeZone != null)
                    {
                        var systemTimeZoneUtcOffset = systemTimeZone.BaseUtcOffset;
                        if (systemTimeZoneUtcOffset < minUtcOffset)
                        {
                            minUtcOffset = systemTimeZoneUtcOffset;
                            minTimeZoneName = tz.Name;
                        }
                        if (systemTimeZoneUtcOffset > maxUtcOffset)
                        {
                            maxUtcOffset = systemTimeZoneUtcOffset;
                            maxTimeZoneName = tz.Name;
                        }
                        workZones.Add(systemTimeZone);
                        alreadyUsedTimeZoneNames.Add(systemTimeZone.StandardName);
                    }
                }

                // Prefers a zone east of every configured one, then one west of them, then any
                // whose standard name is not yet used.
                var tzOutsideMax = systemTimeZones.Where(x => x.BaseUtcOffset > maxUtcOffset).FirstOrDefault();
                if (tzOutsideMax != null)
                {
                    return tzOutsideMax.StandardName;
                }
                var tzOutsideMin = systemTimeZones.Where(x => x.BaseUtcOffset < minUtcOffset).FirstOrDefault();
                if (tzOutsideMin != null)
                {
                    return tzOutsideMin.StandardName;
                }
                var tzNotConfigured = systemTimeZones.Where(x => !alreadyUsedTimeZoneNames.Contains(x.StandardName)).FirstOrDefault();
                if (tzNotConfigured != null)
                {
                    return tzNotConfigured.StandardName;
                }

                // Empty when every system zone is already in use.
                return String.Empty;
            }

            // An empty list suggests the device's local zone.
            return TimeZoneInfo.Local.StandardName;       
        }
    }
}
