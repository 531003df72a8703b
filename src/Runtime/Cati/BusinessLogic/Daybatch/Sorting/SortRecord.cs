using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;
using Convert = PritaNor.Blaise.Data.DataValues.Convert;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Sorting
{
    /// <summary>
    /// Holds the values one case is ranked by within the daybatch. SortRecordComparer reads them to
    /// order the cases.
    /// </summary>
    [Serializable]
    public class SortRecord
    {
        private static readonly Random Randomizer = new Random();

        public SortRecord()
        {
            // Random.Next excludes its upper bound, so the value is in 1..254. It is used as a
            // late tie-breaker, so equally ranked cases come out in a random order.
            RandomSortValue = Randomizer.Next(1, 255);
            StatusCode = EntryStatusCode.NotActive;
            FutureStatusCode = EntryStatusCode.Default;
            TimeSliceInfo = string.Empty;
            // DialTime starts at the database minimum date until a real dial time is set.
            DialTime = PritaNor.Blaise.Constants.Cati.MinDbDate;
            InterviewerName = string.Empty;
            GroupName = string.Empty;
        }

        public bool LastPossibility { get; set; }
        public int NrOfDials { get; set; }
        public int NrOfCalls { get; set; }
        public int AppLength { get; set; }
        public int RandomSortValue { get; set; }

        public EntryStatusCode StatusCode { get; set; }

        public DateTime SortStartTime { get; set; }
        
        public DateTime SortEndTime { get; set; }
        
        public EntryStatusCode FutureStatusCode { get; set; }
       
        public DateTime DialTime { get; set; }
        
        public int NrOfBusyDials { get; set; }
        
        public string GroupName { get; set; }
       
        public string InterviewerName { get; set; }
        
        public string PrimaryKeyValue { get; set; }
        
        public AppointmentType AppointmentType { get; set; }

        public string TimeZoneCode { get; set; }

        public int QuotumI { get; set; }

        public int TimeSliceSetId { get; set; }

        public string TimeSliceInfo { get; set; }

        public int SubPriority { get; set; }
        
        /// <summary>
        /// This collection holds field values for the case corresponding to each potential sortfield.
        /// These gets evaluated in the Compare method of the SortRecordComparer class.
        /// </summary>
         
        public List<string> SortFieldValues { get; set; }
    }
    
    /// <summary>
    /// Comparer for SortRecords.
    /// 
    /// To support an arbitrary number of sortfield assignments, we iterate each of the
    /// existing SortFields, evaluating the expression and comparing the resulting values.
    /// The DataFields are needed to properly convert the ouput of the evaluated expression.
    /// </summary>
    public class SortRecordComparer : IComparer<SortRecord>
    {
        /// <summary>
        /// Both are null when the direction-only constructor is used; CompareDynamicSortfields then
        /// returns 0.
        /// </summary>
        private SortFieldsCollection SortFieldSpecification { get; set; }
       
        private List<IDataField> SortFields { get; set; }
        
        public SortRecordDirection SortDirection { get; private set; }

        public SortRecordComparer(SortFieldsCollection sortFieldSpecification, List<IDataField> fields, SortRecordDirection direction = SortRecordDirection.LeastToMostSignificant)
        {
            SortFieldSpecification = sortFieldSpecification;
            SortFields = fields;
            SortDirection = direction;
        }

        public SortRecordComparer(SortRecordDirection direction = SortRecordDirection.LeastToMostSignificant)
            : this(null, null, direction)
        {
            
        }
        
        /// <summary>
        /// Order of keys: appointment type, then LastPossibility, then dial count, then appointment
        /// length. Only these four keys are flipped by SortDirection. After them come the
        /// configured sort fields, the random value and the primary key, which never flip.
        /// </summary>
        public int Compare(SortRecord x, SortRecord y)
        {
            var result = 0;

            // A new comparer is built on every call; its construction only fills the shared table
            // the first time.
            var appTypeComparer = new AppointmentTypeComparer();
            result = appTypeComparer.Compare(x.AppointmentType, y.AppointmentType);
            if (result == 0)
            {
                // false sorts before true, so a case on its last possible day comes after the
                // others at the same appointment type.
                result = Comparer<bool>.Default.Compare(x.LastPossibility, y.LastPossibility);
            }
            if (result == 0)
            {
                // Negating the counts puts more dials first. For example, 5 dials becomes -5 and
                // sorts before 2 dials, which becomes -2.
                result = Comparer<int>.Default.Compare(x.NrOfDials * -1, y.NrOfDials * -1);
            }

            if (result == 0)
            {
                // When both cases have DateAndTime appointments the shorter AppLength comes first;
                // in every other pairing the longer one comes first.
                if (x.AppointmentType == AppointmentType.DateAndTime && y.AppointmentType == AppointmentType.DateAndTime)
                {
                    result = Comparer<int>.Default.Compare(x.AppLength, y.AppLength);
                }
                else
                {
                    result = Comparer<int>.Default.Compare(x.AppLength * -1, y.AppLength * -1);
                }
            }

            // The flip happens before the dynamic fields and tie-breakers run, so those fields
            // keep their own per-field direction.
            if (SortDirection == SortRecordDirection.MostToLeastSignificant)
            {
                result *= -1;
            }

            if (result == 0)
            {
                result = CompareDynamicSortfields(x, y);
            }
            if (result == 0)
            {
                result = Comparer<int>.Default.Compare(x.RandomSortValue, y.RandomSortValue);
            }
            if (result == 0)
            {
                // The primary key is the last tie-breaker. If both keys are equal or both null,
                // the result is 0.
                result = Comparer<string>.Default.Compare(x.PrimaryKeyValue, y.PrimaryKeyValue);
            }
            return result;
        }

        /// <summary>
        /// This comparer assumes the sortFieldValues are stored in a List with the same ordering as the
        /// SortFieldSpecifications. This ordering (index) is used to get the DataType from the SortFields.
        /// 
        /// The implementation of this differs form the Visual Basic API to better support 
        /// the sorting of numeric types.
        /// </summary>
        /// <param name="x">One record to compare</param>
        /// <param name="y">The other record to compare</param>
        /// <returns></returns>
        public int CompareDynamicSortfields(SortRecord x, SortRecord y)
        {
            var result = 0;
            // Sorting on the fields only happens when the spec is active and its field count
            // equals the DataField count. Any mismatch skips it entirely and returns 0.
            if (SortFields != null && SortFieldSpecification != null
                && SortFieldSpecification.Active
                 && SortFieldSpecification.Fields.Count == SortFields.Count)
            {
                for (int i = 0; i < SortFieldSpecification.Fields.Count; i++)
                {
                    var field = SortFields[i];
                    // Every SortRecord's SortFieldValues must be non-null and hold at least as
                    // many entries as there are fields, in the same order; otherwise this line
                    // throws.
                    var xValue = x.SortFieldValues[i];
                    var yValue = y.SortFieldValues[i];
                    
                    // Swapping the two operands reverses the order for this field only.
                    if (!SortFieldSpecification.Fields[i].IsAscending)
                    {
                        //descending sort implementation
                        var temp = xValue;
                        xValue = yValue;
                        yValue = temp;
                    }

                    DataType fieldType = field.Value.DataType;
                    switch (fieldType)
                    {
                        case DataType.String:
                        case DataType.Text:
                            // Ordinal comparison compares character codes, so "Z" sorts before "a"
                            // and the result does not depend on the culture.
                            result = string.Compare(xValue, yValue, StringComparison.Ordinal);
                            break;
                        case DataType.Date:
                            var xDate = Convert.XmlToDate(xValue);
                            var yDate = Convert.XmlToDate(yValue);
                            result = Comparer<DateTime>.Default.Compare(xDate, yDate);
                            break;
                        case DataType.Enumeration:
                            result = Comparer<int>.Default.Compare(Convert.ToEnumeration(xValue), Convert.ToEnumeration(yValue)); 
                            break;
                        case DataType.Integer:
                            result = Comparer<decimal>.Default.Compare(Convert.ToInteger(xValue), Convert.ToInteger(yValue));
                            break;
                        case DataType.Real:
                            result = Comparer<decimal>.Default.Compare(Convert.ToReal(xValue), Convert.ToReal(yValue));
                            break;
                        case DataType.Time:
                            var xTime = Convert.XmlToTime(xValue);
                            var yTime = Convert.XmlToTime(yValue);
                            result = Comparer<DateTime>.Default.Compare(xTime, yTime);
                            break;
                        case DataType.Undefined:
                        case DataType.Boolean:
                        // case DataType.Revision: (Meta.ValueTypes' DataType has no revision, array, block or class; default does the same)
                        case DataType.Set:
                        // case DataType.Block:
                        case DataType.Classification:
                        // case DataType.ArrayBlock:
                        // case DataType.ArrayClass:
                        // Fields of these types cannot be compared; they count as equal, so the
                        // next field decides.
                        default:
                            //do nothing 
                            break;
                    }
                    if (result != 0)
                    {
                        //stop at the first field that decides the ordering
                        break;
                    }
                }
            }
            return result;
        }
    }
}
