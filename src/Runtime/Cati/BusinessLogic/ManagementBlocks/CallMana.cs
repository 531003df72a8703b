/*
 * Gives typed access to the call-management fields of a case record: the number of calls, the
 * first call day and the array of registered call blocks. When a field is missing or unanswered,
 * the getters return 0, the minimum database date or an empty list. The setters write straight
 * into the field's value object. RegsCalls and the array size are read from the record on each
 * access, not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public class CallMana : ICallMana
	{
        /// <summary>
        /// Public lists of the single-valued and array field paths behind these properties.
        /// </summary>
        public static List<string> CallManaSingleFields = new List<string>
        {
            FieldNames.CallManaFirstDay, FieldNames.CallManaNrOfCall
        };
        public static List<string> CallManaArrayFields = new List<string>
        {
            FieldNames.CallManaRegsCalls
        };

        private readonly IDataRecord _dataRecord;
        /// <summary>
        /// Returns the array's MaxIndex, or 1 when the record is null, the field is missing or not
        /// an array, or MaxIndex has no value.
        /// </summary>
        public int CallManaRegsCallsArraySize
        {
            get
            {
                if (this._dataRecord != null)
                {
                    IField field = null;
                    if (this._dataRecord.TryGetField(FieldNames.CallManaRegsCalls, out field))
                    {
                        if (field is IArrayField)
                        {
                            if (((IArrayField)field).MaxIndex.HasValue)
                            {
                                return ((IArrayField)field).MaxIndex.Value;
                            }
                        }
                    }
                }
                return 1; //default
            }
        }

        public CallMana(IDataRecord dataRecord)
        {
            _dataRecord = dataRecord;
        }

        public int NrOfCall
        {
            get
            {
                var value = _dataRecord.GetFieldValue<IIntegerValue>(FieldNames.CallManaNrOfCall);
                // Only an answered value counts, so an empty or non-response status reads as 0.
                if (value != null && value.AnswerStatus == AnswerStatus.Response)
                {
                    return (int)value.Value;
                }

                return 0;
            }
            set
            {
                // Unlike the getter, there is no null check, so the field must exist or this
                // throws.
                _dataRecord.GetFieldValue<IIntegerValue>(FieldNames.CallManaNrOfCall).Value = value;
            }
        }

        public DateTime FirstDay
        {
            get
            {
                var value = _dataRecord.GetFieldValue<IDateValue>(FieldNames.CallManaFirstDay);
                if (value != null && value.AnswerStatus == AnswerStatus.Response)
                {
                    return value.Value;
                }

                return Constants.Cati.MinDbDate;
            }
            set
            {
                // Same requirement as NrOfCall: a missing first-day field makes the setter throw.
                _dataRecord.GetFieldValue<IDateValue>(FieldNames.CallManaFirstDay).Value = value;
            }
        }
        public IList<ICall> RegsCalls
        {
            get
            {
                var calls = new List<ICall>();
                var arrayfield = this._dataRecord.GetField(FieldNames.CallManaRegsCalls) as IArrayField;
                if (arrayfield == null)
                {
                    return calls;
                }
                arrayfield.GetEnumerator().Reset();
                // Each array element is wrapped as a Call over its block; an element that is not a
                // block field is passed as null.
                var cs = arrayfield.Select(callsField => callsField as IBlockField).Select(callBlock => new Call(callBlock)).ToList();

                calls.AddRange(cs);

                return calls;
            }
        }
    }
}
