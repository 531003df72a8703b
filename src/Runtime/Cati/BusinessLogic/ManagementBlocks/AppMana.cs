/*
 * Exposes the appointment fields of a case record under "CatiMana.CatiAppoint" as typed
 * properties. Each getter reads its field on every call and returns a fixed default when the field
 * is missing or its AnswerStatus is not Response. Each setter writes straight into the field.
 * WeekDayString turns the WeekDays set into a seven-character flag string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;

using BDAC = PritaNor.Blaise.Data.DataStructure;
using BDV = PritaNor.Blaise.Data.DataValues;
using BBTC = PritaNor.Blaise.Constants.Cati;
using BLE = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using BLEX = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
    public class AppMana : IAppMana
    {
        /// <summary>
        /// Holds the same seven field paths that the seven properties below address, one path per
        /// property.
        /// </summary>
        public static List<string> AppManaFields = new List<string>() {
            "CatiMana.CatiAppoint.AppointType",
            "CatiMana.CatiAppoint.DateStart",
            "CatiMana.CatiAppoint.DateEnd",
            "CatiMana.CatiAppoint.TimeStart",
            "CatiMana.CatiAppoint.TimeEnd",
            "CatiMana.CatiAppoint.WeekDays",
            "CatiMana.CatiAppoint.WhoMade"
        };

        /// <summary>
        /// Nothing is cached here: every get re-reads the field from this record and every set
        /// writes into it.
        /// </summary>
        private readonly BDAC.IDataRecord _dataRecord;

        public AppMana(BDAC.IDataRecord dataRecord)
        {
            this._dataRecord = dataRecord;
        }

        public BLE.AppointType AppointType
        {
            get
            {
                BDV.IEnumerationValue val = this._dataRecord.GetFieldValue<BDV.IEnumerationValue>("CatiMana.CatiAppoint.AppointType");
                // The stored value is used only when the field exists and is answered; a missing
                // field and an unanswered field both map to AppointType.Empty.
                return (val != null && val.AnswerStatus == BDV.AnswerStatus.Response) ? (BLE.AppointType)val.Value : BLE.AppointType.Empty;
            }
            set
            {
                // Unlike the getter, the setter uses the field without a null check, so the field
                // must exist in the record before a value is assigned.
                this._dataRecord.GetFieldValue<BDV.IEnumerationValue>("CatiMana.CatiAppoint.AppointType").Value = (int)value;
            }
        }

        public System.DateTime DateStart
        {
            get
            {
                BDV.IDateValue dateTimeValue = this._dataRecord.GetFieldValue<BDV.IDateValue>("CatiMana.CatiAppoint.DateStart");
                // An unanswered start date falls back to MinDbDateUnspecified and an unanswered
                // end date falls back to DateTime.MaxValue, so a missing bound leaves that side of
                // the range open.
                return (dateTimeValue != null && dateTimeValue.AnswerStatus == BDV.AnswerStatus.Response) ? dateTimeValue.Value : BBTC.MinDbDateUnspecified;
            }
            set
            {
                // SpecifyKind changes only the Kind flag and does not convert the clock value, so
                // a UTC value of 09:00 is stored as 09:00.
                this._dataRecord.GetFieldValue<BDV.IDateValue>("CatiMana.CatiAppoint.DateStart").Value = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
            }
        }

        public System.DateTime TimeStart
        {
            get
            {
                BDV.ITimeValue dateTimeValue = this._dataRecord.GetFieldValue<BDV.ITimeValue>("CatiMana.CatiAppoint.TimeStart");
                // Only the time of day is kept, placed on the MinDbDateUnspecified date; a stored
                // 14:30 comes back as that base date at 14:30, so TimeStart and TimeEnd compare by
                // time of day alone.
                return (dateTimeValue != null && dateTimeValue.AnswerStatus == BDV.AnswerStatus.Response) ? BBTC.MinDbDateUnspecified.Add(dateTimeValue.Value.TimeOfDay) : BBTC.MinDbDateUnspecified;
            }
            set
            {
                this._dataRecord.GetFieldValue<BDV.ITimeValue>("CatiMana.CatiAppoint.TimeStart").Value = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
            }
        }

        public System.DateTime DateEnd
        {
            get
            {
                BDV.IDateValue dateTimeValue = this._dataRecord.GetFieldValue<BDV.IDateValue>("CatiMana.CatiAppoint.DateEnd");
                return (dateTimeValue != null && dateTimeValue.AnswerStatus == BDV.AnswerStatus.Response) ? dateTimeValue.Value : System.DateTime.MaxValue;
            }
            set
            {
                this._dataRecord.GetFieldValue<BDV.IDateValue>("CatiMana.CatiAppoint.DateEnd").Value = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
            }
        }

        public System.DateTime TimeEnd
        {
            get
            {
                BDV.ITimeValue dateTimeValue = this._dataRecord.GetFieldValue<BDV.ITimeValue>("CatiMana.CatiAppoint.TimeEnd");
                // Same base date as TimeStart, but an unanswered end time defaults to
                // DateTime.MaxValue rather than the base date.
                return (dateTimeValue != null && dateTimeValue.AnswerStatus == BDV.AnswerStatus.Response) ? BBTC.MinDbDateUnspecified.Add(dateTimeValue.Value.TimeOfDay) : System.DateTime.MaxValue;
            }
            set
            {
                this._dataRecord.GetFieldValue<BDV.ITimeValue>("CatiMana.CatiAppoint.TimeEnd").Value = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
            }
        }

        public System.Collections.Generic.List<BLE.WeekDay> WeekDays
        {
            get
            {
                BDV.ISetValue val = this._dataRecord.GetFieldValue<BDV.ISetValue>("CatiMana.CatiAppoint.WeekDays");
                // Each integer in the set is cast to a WeekDay; an unanswered or missing field
                // yields an empty list, never null.
                return (val != null && val.AnswerStatus == BDV.AnswerStatus.Response) ? new System.Collections.Generic.List<BLE.WeekDay>(System.Linq.Enumerable.Select(val.Value, t => (BLE.WeekDay)t)) : new System.Collections.Generic.List<BLE.WeekDay>();
            }
            set
            {
                // The reverse of the getter: each WeekDay is cast back to its integer and stored
                // as an array.
                this._dataRecord.GetFieldValue<BDV.ISetValue>("CatiMana.CatiAppoint.WeekDays").Value = System.Linq.Enumerable.Select(value, d => (int)d).ToArray();
            }
        }

        public string WeekDayString()
        {
            // There is one position per day, and a day with value n marks position n-1. WeekDay
            // values must lie in 1..7, because any other value makes the StringBuilder indexer
            // throw. For example, days 1 and 3 give "1010000".
            StringBuilder sb = new StringBuilder("0000000");
            foreach (BLE.WeekDay day in WeekDays)
                sb[(int)day - 1] = '1';

            return sb.ToString();
        }

        public string WhoMade
        {
            get
            {
                BDV.IStringValue val = this._dataRecord.GetFieldValue<BDV.IStringValue>("CatiMana.CatiAppoint.WhoMade");
                // An unanswered or missing field reads as string.Empty.
                return (val != null && val.AnswerStatus == BDV.AnswerStatus.Response) ? val.Value : string.Empty;
            }
            set
            {
                this._dataRecord.GetFieldValue<BDV.IStringValue>("CatiMana.CatiAppoint.WhoMade").Value = value;
            }
        }
    }
}
