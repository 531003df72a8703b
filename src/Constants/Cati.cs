/*
 * Holds fixed limits, timing values, key words and claim names for CATI scheduling. All are
 * constants except the two base dates at the end.
 */
using System;
namespace PritaNor.Blaise.Constants
{
    public static class Cati
    {
        /// <summary>
        /// 1440 is 24 × 60, so interval numbers can address each minute of one day.
        /// </summary>
        public const int MaxIntervalNr = 1440;  // (minutes per day)
        public const int MaxDbFileEntries = 1000000;
        public const int MaxCalls = 99;

        public const int MaxNrDayParts = 5;
        public const int MinimumDayPartLength = 60;

        public const int SelectionFieldSelected = 1;

        /// <summary>
        /// The default and forced schedule intervals share the value 5 but are separate constants,
        /// so either can change without moving the other.
        /// </summary>
        public const int DefaultScheduleInterval = 5; // 5 minutes
        public const int ForceScheduleInterval = 5; // 5 minutes
        public const int SchedulerSleepTimeout = 60; // 1 minute

        public const string PrimaryKeyWord = "PRIMARY";

        public const int MaxNrOfDials = 32;
        public const int MaxNrOfCalls = 5;

        public const string SchedulerParametersNoApp = "NoAppointment";
        public const string SchedulerParametersSoftApp = "SoftAppointment";
        public const string SchedulerParametersMediumApp = "MediumAppointment";
        public const string SchedulerParametersHardApp = "HardAppointment";
        /// <summary>
        /// This count matches the four scheduler parameter names above, so adding or removing a
        /// name means changing this count too.
        /// </summary>
        public const Int32 NrOfSchedulerParameters = 4;

        public const string CatiClaimGroups = "CATI.Groups";
        public const string CatiClaimIsPresent = "CATI.IsPresent";
        public const string CatiClaimMainGroup = "CATI.MainGroup";
        public const string CatiPreferences = "CATI.Preferences";

        /// <summary>
        /// DateTime cannot be const, so these two are static fields. Both hold the same ticks and
        /// differ only in Kind. The == operator compares ticks alone, so they test equal, but Kind
        /// still matters for conversions such as ToUniversalTime.
        /// </summary>
        public static DateTime MinDbDate = new DateTime(1900, 01, 01, 0, 0, 0, DateTimeKind.Utc);
        public static DateTime MinDbDateUnspecified = new DateTime(1900, 01, 01, 0, 0, 0, DateTimeKind.Unspecified);
    }
}
