/*
 * Wraps one dial-data block and exposes its weekday and dial time as typed values. When a field is
 * missing or unanswered, the getters fall back to Sunday and the minimum database date. The
 * setters write into the existing value objects, so the fields must exist.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
    public class DialData : IDialData
    {
        /// <summary>
        /// These sub-field names are relative to one dial-data block, not to the record root.
        /// </summary>
        public static List<string> DialDataFieldNames = new List<string>
        {
            FieldNames.DialDataWeekDay, FieldNames.DialDataDialTime
        };

        private readonly IBlockField _block;

        public DialData(IBlockField block)
        {
            _block = block;
        }

        public WeekDay WeekDay
        {
            get
            {
                var value = _block.GetFieldValue<IEnumerationValue>(FieldNames.DialDataWeekDay);
                if (value != null && value.AnswerStatus == AnswerStatus.Response)
                {
                    // The stored enumeration value is cast straight to WeekDay, so the two
                    // numberings must match.
                    return (WeekDay)value.Value;
                }

                return WeekDay.Sunday;
            }
            set
            {
                var field = _block.GetFieldValue<IEnumerationValue>(FieldNames.DialDataWeekDay);
                // Writes the enum's numeric value; a missing weekday field makes this throw.
                field.Value = (int)value;
            }
        }

        public DateTime DialTime
        {
            get
            {
                var value = _block.GetFieldValue<ITimeValue>(FieldNames.DialDataDialTime);
                if (value != null && value.AnswerStatus == AnswerStatus.Response)
                {
                    // Only an answered time is returned; otherwise the minimum database date marks
                    // no value.
                    return value.Value;
                }

                return Constants.Cati.MinDbDate;
                
            }
            set
            {
                _block.GetFieldValue<ITimeValue>(FieldNames.DialDataDialTime).Value = value;
            }
        }
    }
}
