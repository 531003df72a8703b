/*
 * Converts engine-side values, fields, checks, column types and raw row values into the
 * data-contract types. A static facade forwards each call to one shared implementation object,
 * which is created on first use and can be replaced by a subclass because all its conversion
 * methods are virtual. Field, answer-list and data-cell conversions all end in
 * DataValueToAnswerValue. There, an engine data type is first mapped to a field definition type,
 * and that type picks the typed answer class and the generic value type to read. Enumerations on
 * the two sides are matched by member name through Enum.GetName and Enum.Parse, and Real to
 * Decimal is the only explicit exception.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using AnswerStatus = PritaNor.Blaise.Data.DataValues.AnswerStatus;


namespace PritaNor.Blaise.Runtime.DataConversion
{
    /// <summary>
    /// Provides a method that converts an engine data value to an answer value of the instrument document contract. 
    /// </summary>
    public static class DataContractConvert
    {
        /// <summary>
        /// Gets or sets the implementation.
        /// </summary>
        /// <value>
        /// The implementation.
        /// </value>
        internal static DataContractConvertStaticImplementation Implementation
        {
            get
            {
                // Lazily creates the default implementation, so assigning null through the setter
                // makes the next read build a fresh default instance.
                if (_implementation == null) { _implementation = new DataContractConvertStaticImplementation(); }
                return _implementation;
            }
            // Replacing the instance redirects every facade method at once, including the answer
            // conversion that ToFieldData calls back through this facade.
            set { _implementation = value; }
        }
        /// <summary>
        /// Converts an engine data value to an answer value of the instrument document contract.
        /// </summary>
        /// <param name="value">The engine data value.</param>
        /// <param name="fieldDefinitionType">The field definition type of the corresponding field definition.</param>
        /// <exception cref="System.InvalidOperationException"></exception>
        public static BaseAnswerValue DataValueToAnswerValue(IDataValue value, 
            FieldDefinitionType fieldDefinitionType)
        {
            return Implementation.DataValueToAnswerValue(value, fieldDefinitionType);
        }
        /// <summary>
        /// Converts an engine field data instance to a field data instance of the instrument document contract.
        /// </summary>
        /// <param name="field">The engine field data instance.</param>
        public static FieldData ToFieldData(IFieldData field)
        {
            return Implementation.ToFieldData(field);
        }

        public static List<FieldData> ToFieldDataList(IEnumerable<IFieldData> fields)
        {
            return Implementation.ToFieldDataList(fields);
        }
        public static List<CheckData> ToCheckDataList(IEnumerable<ICheckData> checks)
        {
            return Implementation.ToCheckDataList(checks);
        }

        public static ColumnType ToColumnType(ColumnTypeEnum columnType)
        {
            return Implementation.ToColumnType(columnType);
        }

        public static ColumnType2 ToColumnType2(ColumnTypeEnum columnType)
        {
            return Implementation.ToColumnType2(columnType);
        }

        public static FieldDefinitionType ToFieldDefinitionType(DataType dataType)
        {
            return Implementation.ToFieldDefinitionType(dataType);
        }
        public static List<BaseAnswerValue> ToAnswerValueList(IEnumerable<IDataValue> values)
        {
            return Implementation.ToAnswerValueList(values);
        }
        public static List<DataCell> ToDataCellList(IEnumerable<object> values)
        {
            return Implementation.ToDataCellList(values);
        }

        #region [Fields]

        private static DataContractConvertStaticImplementation _implementation;
        #endregion

    
      
    }

    #region [Internal classes]
    /// <summary>
    /// Holds the real conversion logic behind the static facade. It has no state, so one instance
    /// can serve every call.
    /// </summary>
    internal class DataContractConvertStaticImplementation
    {
        /// <summary>
        /// Converts an engine data value to an answer value of the instrument document contract.
        /// </summary>
        /// <param name="value">The engine data value.</param>
        /// <param name="fieldDefinitionType">The field definition type of the corresponding field definition.</param>
        /// <exception cref="System.InvalidOperationException"></exception>
        public virtual BaseAnswerValue DataValueToAnswerValue(IDataValue value, 
            FieldDefinitionType fieldDefinitionType)
        {
            // A null value is rejected before the switch, so even an unknown field type reports
            // the null argument rather than the unknown type.
            if (value == null) { throw new ArgumentNullException("value");}
            BaseAnswerValue ret = null;
            // Each case first builds an empty typed answer. Only a Response status creates the
            // inner object value, and only a successful cast to the expected generic type fills it
            // and sets the Normal status. If the cast fails, the inner object stays empty and the
            // status is left as the answer class sets it by default.
            switch (fieldDefinitionType)
            {
                // Year-month-day values are carried as text, so they share the string answer path.
                case FieldDefinitionType.String:
                case FieldDefinitionType.YearMonthDay:
                    {
                        StringAnswerValue typedRet = new StringAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.StringObjectValue();
                            var typedValue = value as IDataValue<string>;
                            if (typedValue != null)
                            {
                                typedRet.AnswerValue.Value = typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }
                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Decimal:
                // A years-months-days duration is carried as a decimal, like Decimal and the Real
                // engine type that ToFieldDefinitionType maps here.
                case FieldDefinitionType.YearsMonthsDays:
                    {
                        DecimalAnswerValue typedRet = new DecimalAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.DecimalObjectValue();
                            var typedValue = value as IDataValue<decimal>;
                            if (typedValue != null)
                            {
                                typedRet.AnswerValue.Value = typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Date:
                    {
                        DateAnswerValue typedRet = new DateAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.DateObjectValue();
                            var typedValue = value as IDataValue<DateTime>;
                            if (typedValue != null)
                            {
                                typedRet.AnswerValue.Value = typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Time:
                    {
                        TimeAnswerValue typedRet = new TimeAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.TimeObjectValue();
                            // Time values arrive as a full DateTime, the same as dates, and only
                            // the time-of-day part is kept below.
                            var typedValue = value as IDataValue<DateTime>;
                            if (typedValue != null)
                            {
                                // For example, 2020-01-05 14:30:00 yields the TimeSpan 14:30:00,
                                // and the date part is dropped.
                                typedRet.AnswerValue.Value = typedValue.Value.TimeOfDay;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Integer:
                    {
                        IntegerAnswerValue typedRet = new IntegerAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.IntegerObjectValue();
                            // Integer fields are read as decimals, unlike enumerations, which are
                            // read as int, so an int-typed value here fails the cast and sets no
                            // answer.
                            var typedValue = value as IDataValue<decimal>;
                            if (typedValue != null)
                            {
                                // The explicit decimal-to-int conversion truncates toward zero, so
                                // 2.7 becomes 2 and -2.7 becomes -2. A value outside the int range
                                // throws OverflowException.
                                typedRet.AnswerValue.Value = (int)typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Enumeration:
                    {
                        // One code, as the enumeration fields of the pages (DataContract.DataEntry.Actions) and the rules
                        // (Rules.BusinessLogic.DoAction) carry it.
                        IntegerAnswerValue typedRet = new IntegerAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.IntegerObjectValue();
                            var typedValue = value as IDataValue<int>;
                            if (typedValue != null)
                            {
                                typedRet.AnswerValue.Value = typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                case FieldDefinitionType.Set:
                    {
                        ListOfIntegersAnswerValue typedRet = new ListOfIntegersAnswerValue();
                        if (value.AnswerStatus == AnswerStatus.Response)
                        {
                            typedRet.AnswerValue = new DataContract.Common.Values.ObjectValues.ListOfIntegersObjectValue();
                            // A set answer is an int array, so one field can hold several
                            // selected codes.
                            var typedValue = value as IDataValue<int[]>;
                            if (typedValue != null)
                            {
                                typedRet.AnswerValue.Value = typedValue.Value;
                                typedRet.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.Normal;
                            }
                        }

                        ret = typedRet;
                    }
                    break;
                default:
                    // Enum.GetName returns null for an undefined numeric value, and concatenating
                    // null yields an empty name in the message.
                    throw new InvalidOperationException("Unknown FieldDefinitionType: " + Enum.GetName(typeof(FieldDefinitionType), 
                        fieldDefinitionType));
            }

            // This runs after the switch, so a special answer overrides whatever status the case
            // set and copies the engine's special answer onto the contract answer. That answer has
            // no inner object value, because only Response creates one.
            if (value.AnswerStatus == AnswerStatus.SpecialAnswer)
            {
                ret.Status = DataContract.Common.Values.AnswerValues.AnswerStatus.SpecialAnswer;
                ret.SpecialAnswer = value.SpecialAnswer;
            }

            return ret;

        }
        /// <summary>
        /// Converts an engine field data instance to a field data instance of the instrument document contract.
        /// </summary>
        /// <param name="field">The engine field data instance.</param>
        public virtual FieldData ToFieldData(IFieldData field)
        {
            if (field == null) { throw new ArgumentNullException("field");}
            FieldData ret = new FieldData();
            // The engine value's own data type decides the field definition type, so field.Value
            // must be non-null here.
            ret.BasicFieldDefinition = new BasicFieldDefinition(field.Name, ToFieldDefinitionType(field.Value.DataType));
            // This goes through the static facade rather than this instance, so a replacement
            // implementation set on the facade handles the answer conversion.
            ret.Answer = DataContractConvert.DataValueToAnswerValue(field.Value, ret.BasicFieldDefinition.FieldType);
            return ret;
        }
        public virtual List<FieldData> ToFieldDataList(IEnumerable<IFieldData> fields)
        {
            if (fields == null) { throw new ArgumentNullException("fields");}
            List<FieldData> ret = new List<FieldData>();
            // The result is built eagerly in source order. A null element reaches ToFieldData and
            // throws ArgumentNullException.
            foreach (IFieldData field in fields) { ret.Add(ToFieldData(field)); }
            return ret;
        }
        public virtual CheckValue ToCheckValue(ICheckValue value)
        {
            // A missing check value maps to null instead of throwing, so checks without a value
            // still convert.
            if (value == null) { return null; }
            CheckValue ret = new CheckValue();
            ret.Value = value.Value;
            ret.IsSuppressed = value.IsSuppressed;
            // The kind is matched by name: every CheckKind member needs a CheckSeverity member
            // with the same name, or Enum.Parse throws ArgumentException.
            ret.Kind = (CheckSeverity)Enum.Parse(typeof(CheckSeverity), Enum.GetName(typeof(CheckKind), value.Kind));
            return ret;
        }

        public virtual CheckData ToCheckData(ICheckData check)
        {
            if (check == null) { throw new ArgumentNullException("check"); }
            CheckData ret = new CheckData();
            ret.Name = check.Name;
            ret.Value = ToCheckValue(check.Value);
            return ret;
        }

        public virtual List<CheckData> ToCheckDataList(IEnumerable<ICheckData> checks)
        {
            // Unlike the other list conversions, a null sequence returns null rather than
            // throwing, so callers must handle a null result.
            if (checks == null) { return null; }
            List<CheckData> ret = new List<CheckData>();
            foreach (ICheckData check in checks) { ret.Add(ToCheckData(check)); }
            return ret;
        }

        public virtual ColumnType ToColumnType(ColumnTypeEnum columnType)
        {
            // Mapped by member name with a case-sensitive parse, so ColumnType must contain every
            // ColumnTypeEnum name. Otherwise Enum.Parse throws.
            return (ColumnType)Enum.Parse(typeof(ColumnType), Enum.GetName(typeof(ColumnTypeEnum), columnType));
        }

        public virtual ColumnType2 ToColumnType2(ColumnTypeEnum columnType)
        {
            // Same name-based mapping as ToColumnType, against the second contract enum. Each
            // target enum needs all the source names.
            return (ColumnType2)Enum.Parse(typeof(ColumnType2), Enum.GetName(typeof(ColumnTypeEnum), columnType));
        }

        public virtual FieldDefinitionType ToFieldDefinitionType(DataType dataType)
        {
            switch (dataType)
            {
                // Real has no same-named field definition type, so it is routed to Decimal
                // explicitly.
                case DataType.Real:
                    return DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Decimal;
                default:
                    // Every other DataType member must have a FieldDefinitionType member of the
                    // same name. An unmatched or undefined value makes Enum.Parse throw instead of
                    // reaching the default case in DataValueToAnswerValue.
                    return (FieldDefinitionType)Enum.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(DataType), dataType));
            }
        }
        public virtual List<BaseAnswerValue> ToAnswerValueList(IEnumerable<IDataValue> values)
        {
            if (values == null) {throw new ArgumentNullException("values");}

            List<BaseAnswerValue> ret = new List<BaseAnswerValue>();
            foreach(IDataValue value in values)
            {
                // Each element picks its own field type from its data type, so a mixed list
                // converts element by element. Elements must be non-null.
                ret.Add(DataValueToAnswerValue(value, ToFieldDefinitionType(value.DataType)));
            }
            return ret;
        }
        public virtual List<DataCell> ToDataCellList(IEnumerable<object> values)
        {
            if (values == null) { throw new ArgumentNullException("values");}
            List<DataCell> ret = new List<DataCell>();
            foreach (object value in values)
            {
                // Raw byte arrays become stream cells unchanged, with no answer conversion.
                var bytesValue = value as byte[];
                if (bytesValue != null)
                {
                    ret.Add(new StreamValueCell { Value = value as byte[]});
                }
                else
                {
                    // Every non-byte-array element is expected to be an IDataValue. It is
                    // converted exactly like an element of ToAnswerValueList and then wrapped in a
                    // data cell.
                    ret.Add(new DataValueCell { Value = DataValueToAnswerValue(value as IDataValue, ToFieldDefinitionType((value as IDataValue).DataType)) });
                }
                
            }
            return ret;
        }
    }
    #endregion
}
