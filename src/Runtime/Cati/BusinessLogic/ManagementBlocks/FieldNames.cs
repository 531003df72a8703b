/*
 * Holds the field paths used to find the management data. The names starting with CatiMana are
 * full paths from the record root and are used with record lookups. The Call and DialData names
 * are relative to one element block of a call or dial array.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
    public class FieldNames
    {
        // CatiAppoint
        public const string AppManaAppointType  = "CatiMana.CatiAppoint.AppointType";
        public const string AppManaDateStart    = "CatiMana.CatiAppoint.DateStart";
        public const string AppManaTimeStart    = "CatiMana.CatiAppoint.TimeStart";
        public const string AppManaDateEnd      = "CatiMana.CatiAppoint.DateEnd";
        public const string AppManaTimeEnd      = "CatiMana.CatiAppoint.TimeEnd";
        public const string AppManaWeekdays     = "CatiMana.CatiAppoint.WeekDays";
        public const string AppManaWhoMade      = "CatiMana.CatiAppoint.WhoMade";

        // Calls
        public const string CallWhoMade         = "WhoMade";
        public const string CallDayNumber       = "DayNumber";
        /// <summary>
        /// Same text as DialDataDialTime; which field it finds depends only on the block it is
        /// looked up in.
        /// </summary>
        public const string CallDialTime        = "DialTime";
        public const string CallNrOfDials       = "NrOfDials";
        public const string CallDialResult      = "DialResult";

        // CallMana
        public const string CallManaNrOfCall    = "CatiMana.CatiCall.NrOfCall";
        public const string CallManaFirstDay    = "CatiMana.CatiCall.FirstDay";
        public const string CallManaRegsCalls   = "CatiMana.CatiCall.RegsCalls";
        public const string CallManaOverrideDialResult = "CatiMana.CatiCall.CallResult";

        // DialData
        public const string DialDataWeekDay     = "WeekDay";
        public const string DialDataDialTime    = "DialTime";

        // SliceMana
        public const string SliceManaNrOfDials = "CatiMana.CatiSlices.NrOfDials";
        public const string SliceManaDialData = "CatiMana.CatiSlices.DialData";
    }
}
