/*
 * Moves field answers between native Blaise data values (IDataValue) and data-contract answer
 * objects. On the way out, ToFieldData combines a field name and a field type with
 * ToBaseAnswerValue. ToBaseAnswerValue picks the answer subclass from the value's DataType and
 * fills in the payload only for a response. On the way in, SetValue(FieldData) first uses
 * ToDataType to check that the contract field type matches the target's DataType, then passes the
 * answer to SetValue(BaseAnswerValue), which acts on the answer's status. ToDataType and
 * ToFieldDefinitionType translate the two type enums by member name.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;

namespace PritaNor.Blaise.Runtime.Services.Shared
{
    using Data = PritaNor.Blaise.Data;

    /// <summary>
    /// Utility class for converting to/from IDataValue instances from/to DataContract instances.
    /// </summary>
    public static class DataValueConvert
    {
        /// <summary>
        /// Convert a DataContract FieldData value to an IDataValue.
        /// </summary>
        /// <param name="target">target IDataValue</param>
        /// <param name="value">FieldData</param>
        public static void SetValue(IDataValue target, FieldData value)
        {
            // Rejects a null target up front. The value itself is not checked, so value and its
            // BasicFieldDefinition must be non-null.
            if (target == null)
                throw new ArgumentNullException("target");

            // For example, a String field assigned to an Integer target throws ArgumentException
            // here, before the target is changed at all.
            if (ToDataType(value.BasicFieldDefinition.FieldType) != target.DataType)
                throw new ArgumentException(string.Format("Incompatible types in SetValue: Cannot assign {0} to {1}", Enum.GetName(typeof(FieldDefinitionType), value.BasicFieldDefinition.FieldType), Enum.GetName(typeof(DataType), target.DataType)));

            // The answer is applied only after the types match. Status handling happens in the
            // overload below.
            SetValue(target, value.Answer);
        }

        /// <summary>
        /// See <see cref="FieldData"/>.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static FieldData ToFieldData(string fieldName, IDataValue value)
        {
            // Derives the field type from the value's DataType and builds the answer with
            // ToBaseAnswerValue. A value whose DataType has no answer class therefore makes this
            // throw ArgumentException.
            return new FieldData
            {
                BasicFieldDefinition = new BasicFieldDefinition
                {
                    Name = fieldName,
                    FieldType = ToFieldDefinitionType(value.DataType),
                },
                Answer = ToBaseAnswerValue(value)
            };
        }

        /// <summary>
        /// Convert a DataContract AnswerValue to an IDataValue.
        /// </summary>
        /// <param name="target">target IDataValue</param>
        /// <param name="value">Value</param>
        public static void SetValue(IDataValue target, BaseAnswerValue value)
        {
            // The contract status decides the effect. A special answer copies its code, a response
            // writes the typed value, and no answer clears the target. Any other status returns at
            // once and leaves the target untouched.
            switch (value.Status)
            {
                default:
                    return;
                // Stores only the special-answer code. The target must implement ICoreDataValue,
                // or the cast throws InvalidCastException.
                case Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.SpecialAnswer:
                    ((ICoreDataValue)target).SpecialAnswer = value.SpecialAnswer;
                    return;
                case Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Response:
                    // The target's DataType selects the cast, so the answer must be the matching
                    // subclass: StringAnswerValue for String and Status, DecimalAnswerValue for
                    // Real and Percentage, and so on. A DataType not listed here leaves the target
                    // unchanged even when the status is Response.
                    switch (target.DataType)
                    {
                        case DataType.String:
                        case DataType.Status:
                            (target as IDataValue<string>).Value = (value as StringAnswerValue).AnswerValue.Value;
                            break;
                        case DataType.Real:
                        case DataType.Percentage:
                            (target as IDataValue<decimal>).Value = (value as DecimalAnswerValue).AnswerValue.Value;
                            break;
                        case DataType.Date:
                            (target as IDataValue<DateTime>).Value = (value as DateAnswerValue).AnswerValue.Value;
                            break;
                        // An Integer target holds its value as a decimal, so the int answer widens
                        // into it without loss.
                        case DataType.Integer:
                            (target as IDataValue<decimal>).Value = (value as IntegerAnswerValue).AnswerValue.Value;
                            break;
                        // The contract holds a time of day. Its ticks become a DateTime on the
                        // date of DateTime.MinValue, so 1 h 30 min becomes 01:30 on that day, and
                        // any date the target held before is not kept.
                        case DataType.Time:
                            (target as IDataValue<DateTime>).Value = new DateTime((value as TimeAnswerValue).AnswerValue.Value.Ticks);
                            break;
                        // Copies the elements into a new int[] of exactly their count, so the
                        // target does not hold the contract's collection.
                        case DataType.Set:
                            var tempValue = new System.Collections.Generic.List<int>();
                            foreach (var intvalue in (value as ListOfIntegersAnswerValue).AnswerValue.Value)
                            {
                                tempValue.Add(intvalue);
                            }
                            var answerValue = new int[tempValue.Count];
                            tempValue.CopyTo(answerValue);
                            (target as IDataValue<int[]>).Value = answerValue;
                            break;
                    }
                    return;
                case Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.NoAnswer:
                    // A NoAnswer status empties the target through Clear instead of writing a
                    // value.
                    target.Clear();
                    return;
            }
        }

        #region private

        /// <summary>
        /// Convert a DataContract FieldDefinitionType value to an native Blaise DataType.
        /// </summary>
        /// <param name="fieldtype"></param>
        /// <returns></returns>
        public static DataType ToDataType(FieldDefinitionType fieldtype)
        {
            // Maps ExternalObject explicitly before the name-based parse. Every other member is
            // matched by name, so a FieldDefinitionType name that does not exist in DataType makes
            // Enum.Parse throw ArgumentException.
            if (fieldtype == FieldDefinitionType.ExternalObject)
                return DataType.ExternalObject;

            return (DataType)Enum.Parse(typeof(DataType), Enum.GetName(typeof(FieldDefinitionType), fieldtype));

        }

        /// <summary>
        /// Convert a natuve Blaise DataType value to an DataContract FieldDefinitionType.
        /// </summary>
        /// <param name="datatype"></param>
        /// <returns></returns>
        public static FieldDefinitionType ToFieldDefinitionType(DataType datatype)
        {
            // Mirrors ToDataType, with the same ExternalObject special case and the same
            // name-matching rule.
            if (datatype == DataType.ExternalObject)
                return FieldDefinitionType.ExternalObject;

            return (FieldDefinitionType)Enum.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(DataType), datatype));
        }

        /// <summary>
        /// Convert a native Blaise IDataValue value to an DataContract BaseAnswerValue.
        /// </summary>
        /// <param name="value"></param>
        public static BaseAnswerValue ToBaseAnswerValue(IDataValue value)
        {

            if (value == null)
                throw new ArgumentNullException("value");

            BaseAnswerValue answerValue = null;

            // Picks the answer subclass from DataType. The payload object is created only when the
            // status is Response, so special answers and empty answers carry a typed answer with
            // no payload.
            switch (value.DataType)
            {
                case DataType.String:
                case DataType.Status:
                    var stringAnswerValue = new StringAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        var content = (value as IDataValue<string>).Value;
                        stringAnswerValue.AnswerValue = new StringObjectValue
                        {
                            Value = content
                        };
                    }
                    answerValue = stringAnswerValue;
                    break;
                case DataType.Real:
                case DataType.Percentage:
                    var decimalAnswerValue = new DecimalAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        decimalAnswerValue.AnswerValue = new DecimalObjectValue
                        {
                            Value = (value as IDataValue<decimal>).Value
                        };
                    }
                    answerValue = decimalAnswerValue;
                    break;
                case DataType.Date:
                    var dateAnswerValue = new DateAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        dateAnswerValue.AnswerValue = new DateObjectValue
                        {
                            Value = (value as IDataValue<DateTime>).Value
                        };
                    }
                    answerValue = dateAnswerValue;
                    break;
                case DataType.Time:
                    var timeAnswerValue = new TimeAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        // Sends only the time-of-day part of the DateTime and drops its date.
                        timeAnswerValue.AnswerValue = new TimeObjectValue
                        {
                            Value = (value as IDataValue<DateTime>).Value.TimeOfDay
                        };
                    }
                    answerValue = timeAnswerValue;
                    break;
                case DataType.Integer:
                    var integerAnswerValue = new IntegerAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        // Casts the decimal to int, which truncates toward zero, so 3.7 becomes 3
                        // and -3.7 becomes -3. The cast throws OverflowException for values
                        // outside the int range.
                        integerAnswerValue.AnswerValue = new IntegerObjectValue
                        {
                            Value = (int)(value as IDataValue<decimal>).Value
                        };
                    }
                    answerValue = integerAnswerValue;
                    break;
                case DataType.Set:
                    var integerArrayAnswerValue = new ListOfIntegersAnswerValue();
                    if (((ICoreDataValue)value).AnswerStatus == Data.DataValues.AnswerStatus.Response)
                    {
                        integerArrayAnswerValue.AnswerValue = new ListOfIntegersObjectValue
                        {
                            Value = (value as IDataValue<int[]>).Value
                        };
                    }
                    answerValue = integerArrayAnswerValue;
                    break;
                // Throws for any DataType without a contract answer class, such as ExternalObject.
                default:
                    throw new ArgumentException("Cannot convert datatype " + Enum.GetName(typeof(DataType), value.DataType) + " to BaseAnswerValue");
            }
            // Sets the status after the payload. Response maps directly, SpecialAnswer maps
            // directly and also copies the special-answer code, and every other native status
            // becomes NoAnswer.
            switch (((ICoreDataValue)value).AnswerStatus)
            {
                case Data.DataValues.AnswerStatus.Response:
                    answerValue.Status = Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Response;
                    break;
                case Data.DataValues.AnswerStatus.SpecialAnswer:
                    answerValue.SpecialAnswer = ((ICoreDataValue)value).SpecialAnswer;
                    answerValue.Status = Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.SpecialAnswer;
                    break;
                default:
                    answerValue.Status = Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.NoAnswer;
                    break;
            }
            return answerValue;
        }
        #endregion
    }
}
