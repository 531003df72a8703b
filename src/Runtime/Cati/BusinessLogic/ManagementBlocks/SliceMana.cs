/*
 * Gives typed access to the slice-management part of a case record: the number of dials and the
 * array of dial-data blocks, each wrapped in a DialData. Like CallMana, it reads the record again
 * on each access. Its DialData property returns null rather than an empty list when the array is
 * missing, and its size lookup uses GetField instead of TryGetField.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public class SliceMana : ISliceMana
	{
	    public static List<string> SliceManaSingleFields = new List<string>
	    {
	        FieldNames.SliceManaNrOfDials
	    };
        public static List<string> SliceManaArrayFields = new List<string>
        {
            FieldNames.SliceManaDialData
        };

        private readonly IDataRecord _dataRecord;

        /// <summary>
        /// Reports the dial-data array's MaxIndex, or 1 when the record, the array field or
        /// MaxIndex is absent.
        /// </summary>
        public int SliceManaRegsCallsArraySize
        {
            get
            {
                if (this._dataRecord != null)
                {
                    IField field = this._dataRecord.GetField(FieldNames.SliceManaDialData);
                    if (field is IArrayField)
                    {
                        if (((IArrayField)field).MaxIndex.HasValue)
                        {
                            return ((IArrayField)field).MaxIndex.Value;
                        }
                    }
                }
                return 1; //default
            }
        }

        public SliceMana(IDataRecord dataRecord)
		{
			_dataRecord = dataRecord;
		}

		public int NrOfDials
		{
			get
			{
			    var value = _dataRecord.GetFieldValue<IIntegerValue>(FieldNames.SliceManaNrOfDials);
			    // An unanswered dial count reads as 0.
			    if (value != null && value.AnswerStatus == AnswerStatus.Response)
			    {
			        return (int)value.Value;
			    }

			    return 0;
			}
		    set
			{
				// Throws when the dial-count field is missing, since the lookup's null result is
				// used directly.
				_dataRecord.GetFieldValue<IIntegerValue>(FieldNames.SliceManaNrOfDials).Value = value;
			}
		}
	    public List<IDialData> DialData
	    {
	        get
	        {
	            var arrayfield = this._dataRecord.GetField(FieldNames.SliceManaDialData) as IArrayField;
	            if (arrayfield == null)
	            {
	                // Callers must handle null here, unlike RegsCalls in CallMana, which returns
	                // an empty list.
	                return null;
	            }
	            arrayfield.GetEnumerator().Reset();
	            return arrayfield.Select(dialField => dialField as IBlockField).Select<IBlockField, IDialData>(dialBlock => new DialData(dialBlock)).ToList();
	        }
	    }
	}
}
