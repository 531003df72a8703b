using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implementation of the base DataValue, containing a int (integervalue)
    /// </summary>
    [DataContract]
    public class IntegerValue : DataValue<decimal>, IIntegerValue
    {
        public IntegerValue()
        {

        }
        public IntegerValue(decimal value)
            : base(value)
        {

        }

        public IntegerValue(IIntegerType integerType)
            : base(integerType)
        {
        }

        public override DataType DataType
        {
            get { return DataType.Integer; }
        }

        /// <summary>
        /// Assign the value of another ICoreDataValue interface to this Integervalue
        /// </summary>
        public override void Assign(ICoreDataValue value)
        {
            // Only a Response is converted here; a null, Empty or special-answer source goes to
            // the base Assign, which handles those states.
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                var dataValue = value as IDataValue;

                // Real sources are accepted as well as Integer; the setter below rounds them, so a
                // Real 3.7 is stored through Convert.ToInteger rather than kept as 3.7.
                if (dataValue.DataType == DataType || dataValue.DataType == DataType.Real)
                {
                    this.Value = (dataValue as IDataValue<decimal>).Value;
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
            else
                base.Assign(value);
        }

        /// <summary>
        /// Gets/Sets the Value as decimal value.
        /// </summary>
        public override decimal Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Every write goes through Convert.ToInteger, so an IntegerValue never holds a
                // fractional decimal even though its storage type is decimal.
                base.Value = Convert.ToInteger(value); 
            }
        }

        /// <summary>
        /// Checks the comparison for this datatype. This class also supports comparison with Real and Enumeration values.
        /// </summary>
        /// <param name="otherType">The data type</param>
        /// <returns>bool true or false</returns>
        public override bool IsComparable(DataType otherType)
        {
            // Comparison is widened to Real and Enumeration; CanGetValue below supplies the
            // numeric value for an Enumeration operand.
            return base.IsComparable(otherType) || otherType == DataType.Real || otherType == DataType.Enumeration;
        }

        protected override bool CanGetValue(IDataValue dataValue, out decimal value)
        {
            // An enumeration compares by its numeric Value cast to decimal, so a code of 2
            // compares equal to an integer 2.
            if (dataValue.DataType == DataType.Enumeration)
            {
                value = (decimal)(dataValue as IEnumerationValue).Value;
                return true;
            }
            return base.CanGetValue(dataValue, out value);
        }

        /// <summary>
        /// Parse the untypedvalue string to it's typed value and return that value.
        /// </summary>
        /// <param name="untypedValue">The untyped value.</param>
        /// <returns>decimal</returns>
        public override decimal ParseUntypedValue(string untypedValue)
        {
            // Parsing uses the same integer conversion as the setter, so text and assigned values
            // end up the same way.
            return Convert.ToInteger(untypedValue);
        }
        /// <summary>
        /// Indicates whether the Value of the Value instance is equal to the input value.
        /// </summary>
        /// <param name="newValue">The value to check.</param>
        protected override bool HasValue(decimal newValue)
        {
            return Value == newValue;
        }
    }
}

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implementation of the base DataValue, containing a decimal (floatvalue)
    /// </summary>
    [DataContract]
    public class RealValue : DataValue<decimal>, IRealValue
    {
        public RealValue()
        {

        } 
        public RealValue(decimal value)
            : base(value)
        {

        }

        public RealValue(IRealType realType)
            : base(realType)
        {

        }


        public override DataType DataType
        {
            get { return DataType.Real; }
        }
        
        /// <summary>
        /// Assign the value of another ICoreDataValue interface to this RealValue
        /// </summary>
        public override void Assign(ICoreDataValue value)
        {
            // Only a Response is converted; null, Empty and special answers are left to the base
            // Assign.
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                if ((value as IDataValue).DataType == this.DataType)
                {
                    this.Value = (value as IDataValue<decimal>).Value;
                }
                else if ((value as IDataValue).DataType == DataType.Integer)
                {
                    this.Value = (value as IDataValue<decimal>).Value;
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
            else
                base.Assign(value); 
        }


        /// <summary>
        /// Indicates whether the Value of the Value instance is equal to the input value.
        /// </summary>
        /// <param name="newValue">The value to check.</param>
        protected override bool HasValue(decimal newValue)
        {
            return Value == newValue;
        }

        /// <summary>
        /// Checks the comparison for this datatype. This class also supports comparison with Integer values.
        /// </summary>
        /// <param name="otherType">The data type</param>
        /// <returns>bool true or false</returns>
        public override bool IsComparable(DataType otherType)
        {
            // Integer is allowed one way here; IntegerValue allows Real in return, so mixed
            // comparisons work from either side.
            return base.IsComparable(otherType) || otherType == DataType.Integer;
        }

        /// <summary>
        /// Parse the untypedvalue string to it's typed value and return that value.
        /// </summary>
        /// <param name="untypedValue">The untyped value.</param>
        /// <returns>decimal</returns>
        public override decimal ParseUntypedValue(string untypedValue)
        {
            return Convert.ToReal(untypedValue);
        }
    }
}

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implementation of the base DataValue, containing a int[] (Set(of Enuerations))
    /// </summary>
    [DataContract]
    public class SetValue : DataValue<int[]>, ISetValue
    {
        public SetValue()
        {

        }
        public SetValue(int[] value)
            : base(value)
        {

        }

        public SetValue(ISetType setType)
            : base(setType)
        {

        }

        public override DataType DataType
        {
            get { return DataType.Set; }
        }

        /// <summary>
        /// Assign the value of another ICoreDataValue interface to this SetValue
        /// </summary>
        public override void Assign(ICoreDataValue value)
        {
            // Only another Set response is accepted; any other data type with a Response throws.
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                if ((value as IDataValue).DataType == this.DataType)
                {
                    this.Value = (value as IDataValue<int[]>).Value;
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
            else
                base.Assign(value);
        }

        /// <summary>
        /// Order matters: {1,2} and {2,1} do not match. Lower bounds are added so arrays that do
        /// not start at index 0 still compare by position. A null array throws.
        /// </summary>
        public static bool IsSameIntArray(int[] a, int[] b)
        {
            //match length.
            var res = a.GetLength(0) == b.GetLength(0);
            //cycle through all elements while they are equal
            for (var cnt = 0; res && cnt < a.GetLength(0); cnt ++)
                res = a[a.GetLowerBound(0) + cnt] == b[b.GetLowerBound(0) + cnt];
            return res;
        }

        /// <summary>
        /// Indicates whether the Value of the Value instance is equal to the input value.
        /// </summary>
        /// <param name="newValue">The value to check.</param>
        protected override bool HasValue(int[] newValue)
        {
            return IsSameIntArray(Value,newValue);
        }

        protected override int[] DefaultValue
        {
            get
            {
                // An empty array is the default, so a set with no codes reads as a zero-length
                // array.
                return new int[0];
            }
        }
      
        /// <summary>
        /// Parse the untypedvalue string to it's typed value and return that value.
        /// </summary>
        /// <param name="untypedValue">The untyped value.</param>
        /// <returns>int[]</returns>
        public override int[] ParseUntypedValue(string untypedValue)
        {
            return Convert.ToSet(untypedValue);
        }


        public bool Remove(int code)
        {
            // Contains is false unless the status is Response, so removing from an empty or
            // special-answer set returns false and changes nothing.
            bool res = Contains(code);
            if (res)
            {
                var length = Value.Length;
                // Removing the last remaining code calls Clear rather than storing an empty array,
                // so the set goes back to its cleared state.
                if (length > 1)
                {
                    // The new array is one shorter because Add never stores a code twice, so
                    // exactly one entry matches the code.
                    var setValue = new int[length - 1];
                    var setCnt = 0;
                    foreach (var entry in Value)
                    {
                        if (code != entry)
                        {
                            setValue[setCnt] = entry;
                            setCnt ++;
                        }
                    }
                    Value = setValue;
                }
                else
                {
                    Clear();
                }
            }
            return res;
        }

        public bool Contains(int code)
        {
            // Value is read only for a Response, so Value is never read for an empty or
            // special-answer set.
            return (AnswerStatus == AnswerStatus.Response) && (Value.Contains(code));
        }

        public void Add(int code)
        {
            // Duplicates are ignored, which keeps each code at most once in the set.
            if (Contains(code))
                return;
            int arrayCount = 0;
            var lowerBound = 0;
            // A set that is not a Response starts again from no codes, so adding to a special
            // answer replaces it with a set of one code.
            if (AnswerStatus == AnswerStatus.Response)
            {
                arrayCount = Value.Length;
                lowerBound = Value.GetLowerBound(0);
            }
            // The copy is rebuilt from index 0 and the new code goes last: adding 5 to {3,1} gives
            // {3,1,5}.
            var setValue = new int[arrayCount + 1];//set to one higher then current length
            for (var cnt = 0; cnt < arrayCount; cnt ++ )
                setValue[cnt] = Value[cnt + lowerBound]; //get prev values
            setValue[arrayCount] = code;
            Value = setValue;
        }
    }
}

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implentation of CoreDataValue
    /// Returns a special answer if the value holds the special answer
    /// </summary>
    internal class SpecialAnswerValue : CoreDataValue
    {
        /// <summary>
        /// Created only through ValueFactory.CreateSpecialAnswerValue; the name given here cannot
        /// be changed later.
        /// </summary>
        internal SpecialAnswerValue(string specialAnswer)
            : base(specialAnswer)
        {
        }

        public override AnswerStatus AnswerStatus
        {
            get
            {
                return base.AnswerStatus;
            }
            // Writes are ignored, so the status and name set in the constructor cannot be changed
            // through the interface.
            set
            {
                // do nothing here
            }
        }

        public override string SpecialAnswer
        {
            get
            {
                return base.SpecialAnswer;
            }
            set
            {
                // do nothing here
            }
        }
    }
}

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implementation of the base DataValue, containing a string (stringvalue)
    /// </summary>
    [DataContract]
    public class StringValue : DataValue<string>, IStringValue
    {
        public StringValue(string value)
            : base(value)
        {

        }

        public StringValue()
        {

        }

        public override DataType DataType
        {
            get { return DataType.String; }
        }


        public override  string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Null and empty text both clear the value instead of storing an empty string, so
                // an empty string never counts as a response.
                if (string.IsNullOrEmpty(value))
                {
                    this.Clear();  
                    return;
                }

                base.Value = value;
            }
        }

        /// <summary>
        /// Assign the value of another ICoreDataValue interface to this StringValue
        /// </summary>
        public override void Assign(ICoreDataValue value)
        {
            // Only another String response is accepted; other data types with a Response throw.
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                if ((value as IDataValue).DataType == this.DataType)
                {
                    this.Value = (value as IDataValue<string>).Value;
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
            else
                base.Assign(value);
        }

        
        /// <summary>
        /// Indicates whether the Value of the Value instance is equal to the input value.
        /// </summary>
        /// <param name="newValue">The value to check.</param>
        protected override bool HasValue(string newValue)
        {
            return Value == newValue;
        }

        protected override string DefaultValue
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Parse the untypedvalue string to it's typed value and return that value.
        /// </summary>
        /// <param name="untypedValue">The untyped value.</param>
        /// <returns>string</returns>
        public override string ParseUntypedValue(string untypedValue)
        {
            // Only text wrapped in single quotes is unquoted. Inside it, \' becomes ' and \\
            // becomes \. Trim removes every leading and trailing quote, not just one pair.
            if (untypedValue.StartsWith("'") && untypedValue.EndsWith("'"))
                return untypedValue.Trim(new[] { '\'' }).Replace("\\'", "'").Replace(@"\\", @"\");
            return untypedValue;
        }

    }
}

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// NML implementation of the base DataValue, containing a DateTime (timevalue)
    /// </summary>
    [DataContract]
    public class TimeValue : DataValue<DateTime>, ITimeValue
    {
        public TimeValue()
        {

        } 
        public TimeValue(DateTime value) : base(value)
        {
            
        }

   
        public override DataType DataType
        {
            get { return DataType.Time; }
        }

        public override DateTime Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Every write drops the date part, so values compare by time of day alone.
                base.Value = GetTrueTimeValue(value);
            }
        }

        /// <summary>
        /// Checks to see if the datetime parameter contains a date part
        /// </summary>
        private static bool ContainsDatePart(DateTime value)
        {
            // Day 1, month 1 and year 1 are treated as no date at all, which is the DateTime
            // minimum date.
            return value.Day > 1 || value.Month > 1 || value.Year > 1;
        }

        /// <summary>
        /// Returns a 'true' DateTime value.
        /// Only returns the time part of the DateTime.
        /// Year Month and Day are out of scope for the TimeDatatype.
        /// </summary>
        /// <returns>DateTime</returns>
        private DateTime GetTrueTimeValue(DateTime value)
        {
            if (ContainsDatePart(value))
                return new DateTime(1, 1, 1, value.Hour, value.Minute, value.Second);
            return value;
        }

        /// <summary>
        /// Assign the value of another ICoreDataValue interface to this TimeValue
        /// </summary>
        public override void Assign(ICoreDataValue value)
        {
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                if ((value as IDataValue).DataType == this.DataType)
                {
                    this.Value = (value as IDataValue<DateTime>).Value;
                }
                else if ((value as IDataValue).DataType == DataType.Integer)
                {
                    // An integer source is turned into a time by Convert.ToTime, and the date part
                    // is then removed by the setter.
                    this.Value = Convert.ToTime((value as IDataValue<decimal>).Value);
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
            else
                base.Assign(value);
        }

        /// <summary>
        /// Indicates whether the Value of the Value instance is equal to the input value.
        /// </summary>
        /// <param name="newValue">The value to check.</param>
        protected override bool HasValue(DateTime newValue)
        {
            return Value == newValue;
        }

        /// <summary>
        /// Parse the untypedvalue string to it's typed value and return that value.
        /// </summary>
        /// <param name="untypedValue">The untyped value.</param>
        /// <returns>DateTime</returns>
        public override DateTime ParseUntypedValue(string untypedValue)
        {
            return Convert.UntypedValueToTime(untypedValue);
        }
    }
}
