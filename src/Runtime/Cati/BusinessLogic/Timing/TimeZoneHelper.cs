/*
 * Converts times between respondent time zones, identified by codes in a TimeZoneCollection, and
 * the time zone of the CATI service. Codes are resolved to system zones by GetTimeZone, which
 * falls back to the service zone. Conversions into the service zone use ConvertToCatiTime, and
 * conversions out of it use ConvertTime and ConvertCatiTimeToUtc.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
    public class TimeZoneHelper
    {
        public TimeZoneCollection SpecifiedTimeZones
	    {
	        get;
            set;
	    }

        public TimeZoneInfo CatiServiceTimeZone 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// With a collection, the service zone comes from its ServerTimeZone. Without one, an empty
        /// collection is used and the machine's local zone stands in for the service zone.
        /// </summary>
        public TimeZoneHelper(TimeZoneCollection specifiedTimeZones = null)
        {
            if (specifiedTimeZones != null)
            {
                SpecifiedTimeZones = specifiedTimeZones;
                CatiServiceTimeZone = GetCatiServiceTimeZone();
            }
            else
            {
                SpecifiedTimeZones = new TimeZoneCollection();
                CatiServiceTimeZone = TimeZoneInfo.Local;
            }
        }

        /// <summary>
        /// Falls back to the service zone when the code is null or empty, when no entry has that
        /// code, or when the entry's name is not a system time zone id. In that last case a warning
        /// is traced.
        /// </summary>
        public TimeZoneInfo GetTimeZone(string timeZoneCode)
        {
            var targetTimeZone = CatiServiceTimeZone;

            if (!string.IsNullOrEmpty(timeZoneCode))
            {
                var spec = SpecifiedTimeZones.TimeZones.FirstOrDefault(tz => tz.Code == timeZoneCode);
                if (spec != null)
                {
                    try
                    {
                        targetTimeZone = TimeZoneInfo.FindSystemTimeZoneById(spec.Name);
                    }
                    catch (TimeZoneNotFoundException ex)
                    {
                        Trace.TraceWarning("Timezone in CATI specification '" + spec.Name + "' not found in Time zone collection." + ex);
                        return targetTimeZone;
                    }
                }
            }
            return targetTimeZone;
        }

        /// <summary>
        /// Assumes server time is the datamodel time.
        /// </summary>
        public TimeZoneInfo GetCatiServiceTimeZone()
        {
            return SpecifiedTimeZones.ServerTimeZone;
        }

        /// <summary>
        /// The input is returned unchanged when either zone is null. TimeZoneInfo.ConvertTime
        /// rejects a Kind that contradicts the source zone, such as a UTC value with a non-UTC
        /// service zone.
        /// </summary>
        public DateTime ConvertTime(DateTime dateTime, string targetTimeZoneCode)
        {
            var sourceTimeZone = CatiServiceTimeZone;
            var targetTimeZone = GetTimeZone(targetTimeZoneCode);

            return sourceTimeZone != null && targetTimeZone != null 
                ? TimeZoneInfo.ConvertTime(dateTime,sourceTimeZone,targetTimeZone) 
                : dateTime;
        }

        public DateTime ConvertToCatiTime(DateTime dateTime, string sourceTimeZoneCode)
        {
            // A value with no code is returned unchanged unless it is UTC, which is converted below.
            if (string.IsNullOrEmpty(sourceTimeZoneCode) && dateTime.Kind != DateTimeKind.Utc)
            {
                return dateTime;
            }

            // convert any UTC datetimes to Cati service time
            if (dateTime.Kind == DateTimeKind.Utc)
            {
                // always use Cati server timezone.
                return ConvertUtcToCatiTime(dateTime);
            }

            // An unknown code resolves to the service zone itself, so the value comes back with
            // the same clock time.
            var sourceTimeZone = GetTimeZone(sourceTimeZoneCode);
            return TimeZoneInfo.ConvertTime(dateTime, sourceTimeZone, CatiServiceTimeZone);
        }

        /// <summary>
        /// Always convert to Cati Server Time
        /// </summary>
        public DateTime ConvertUtcToCatiTime(DateTime dateTime)
        {
            // TimeZoneInfo.ConvertTimeFromUtc accepts Utc or Unspecified values and treats
            // Unspecified as UTC.
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, CatiServiceTimeZone);
        }

        public DateTime ConvertCatiTimeToUtc(DateTime dateTime)
        {
			if (dateTime.Kind == DateTimeKind.Utc)
            {
                // already UTC, no conversion needed
                return dateTime;
            }
            // A value of Unspecified kind is read as service-zone time. For example, 09:00 in a
            // UTC+1 service zone becomes 08:00 UTC.
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, CatiServiceTimeZone);
        }
    
        public DateTime RespondentIntervalToCatiTime(DateTime day, int interval, string respondentTimeZone)
        {
            // Here interval is minutes after midnight. For example, 540 gives 09:00 on that day in
            // the respondent's zone. A day of Utc kind keeps that kind and is converted as UTC,
            // ignoring the respondent code.
            var time = day.Date.AddMinutes(interval);
            return ConvertToCatiTime(time, respondentTimeZone);
        }
    }
}
