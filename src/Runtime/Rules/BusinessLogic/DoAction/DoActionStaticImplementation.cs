/*
 * Copies data-contract answers, raw string values, suppressed checks and form status onto a
 * rules-engine update record, and reads a record's primary key back into a response. Each
 * FillUpdateRecord overload adds checks, then typed fields, then raw fields, then status. Typed
 * answers pass from FillFieldData through FillUpdateField to FillDataValue, which chooses by
 * answer status and hands a response's object value to the type switch. Mismatched source and
 * target types are skipped silently, while null arguments, a missing field definition or an
 * unlisted data type throw. The class holds no state and every public method is virtual, so a
 * subclass can replace any step.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PritaNor.Blaise.Data.DataStructure;
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
    using PritaNor.Blaise.Runtime.RulesEngine;
    using VDataValues = PritaNor.Blaise.Meta.ValueTypes;
    using DataContractDataValues = DataContract.Common.BaseEngine;
    using Data = PritaNor.Blaise.Data;

    /// <summary>
    /// Do Actions helper methods pmo Static Implementation for constestability
    /// </summary>
    public class DoActionStaticImplementation
    {
        /// <summary>
        /// Fills the update record.
        /// </summary>
        /// <param name="dataValidator">The data validator.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="suppressedChecks">The suppressed checks.</param>
        /// <param name="formStatus">The form status.</param>
        /// <param name="rawFields">The raw fields.</param>
        /// <param name="compressedData">The compressed data.</param>
        /// <exception cref="System.ArgumentException">fieldData.BasicFieldDefinition is null</exception>
        public virtual void FillUpdateRecord(IRouteEngine dataValidator, 
                                             DataContractDataValues.FieldDataExCollection fields, 
                                             IEnumerable<string> suppressedChecks, 
                                             IEnumerable<DataContractDataValues.UntypedFieldData> rawFields, 
                                             DataContractDataValues.FormStatus formStatus, 
                                             byte[] compressedData)
        {
            // Compressed data is handed to the validator before its update record is filled, so
            // the checks, fields and status below are written after it. A null array skips this
            // step.
            if (compressedData != null)
            {
                dataValidator.SetCompressedData(compressedData);
            }

            this.FillUpdateRecord(dataValidator.UpdateRecord, fields, suppressedChecks, rawFields, formStatus);
        }

        /// <summary>
        /// Fills the update record.
        /// </summary>
        /// <param name="targetRecord">The target record.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="suppressedChecks">The suppressed checks.</param>
        /// <param name="formStatus">The form status.</param>
        /// <param name="rawFields">The raw fields.</param>
        /// <exception cref="System.ArgumentException">fieldData.BasicFieldDefinition is null</exception>
        public virtual void FillUpdateRecord(IUpdateRecordEx targetRecord, 
                                             DataContractDataValues.FieldDataExCollection fields, 
                                             IEnumerable<string> suppressedChecks, 
                                             IEnumerable<DataContractDataValues.UntypedFieldData> rawFields,
                                             DataContractDataValues.FormStatus formStatus)
        {
            // Each suppressed check name is added to the record's check list as it comes,
            // duplicates included. A null sequence adds none.
            if (suppressedChecks != null)
            {
                foreach (string s in suppressedChecks)
                {
                    targetRecord.Checks.Add(s);
                }
            }

            // Typed fields are written only when the collection exists and reports ContainsData.
            // Each goes through FillFieldData, which throws on a field lacking its definition;
            // that stops the remaining fields and the status update.
            if (fields != null && fields.ContainsData)
            {
                foreach (DataContractDataValues.FieldDataEx fieldData in fields.FieldData)
                {
                    this.FillFieldData(fieldData, targetRecord);
                }
            }

            // Raw fields are applied after the typed ones. A raw value the record rejects is
            // skipped inside FillUntypedData rather than ending this loop.
            if (rawFields != null)
            {
                foreach (DataContractDataValues.UntypedFieldData rawField in rawFields)
                {
                    this.FillUntypedData(rawField, targetRecord);
                }
            }

            // Only Changed and Completed are mapped; any other status leaves the record's
            // FormStatus as it was.
            switch (formStatus)
            {
                case DataContractDataValues.FormStatus.Changed:
                    targetRecord.FormStatus = Blaise.Data.Shared.FormStatus.Changed;
                    break;
                case DataContractDataValues.FormStatus.Completed:
                    targetRecord.FormStatus = Blaise.Data.Shared.FormStatus.Completed;
                    break;
            }
        }

        /// <summary>
        /// Fills the update record.
        /// </summary>
        /// <param name="targetRecord">The target record.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="suppressedChecks">The suppressed checks.</param>
        /// <param name="rawFields">The raw fields.</param>
        /// <param name="formStatus">The form status.</param>
        /// <exception cref="System.ArgumentException">fieldData.BasicFieldDefinition is null</exception>
        public virtual void FillUpdateRecord(IUpdateRecord targetRecord,
                                             IEnumerable<DataContractDataValues.FieldData> fields,
                                             IEnumerable<string> suppressedChecks,
                                             IEnumerable<DataContractDataValues.UntypedFieldData> rawFields,
                                             DataContractDataValues.FormStatus formStatus)
        {
            // This overload takes the same steps in the same order as the IUpdateRecordEx one, but
            // it works on plain IUpdateRecord fields.
            if (suppressedChecks != null)
            {
                foreach (string s in suppressedChecks)
                {
                    targetRecord.Checks.Add(s);
                }
            }

            // Unlike the other overload there is no ContainsData test: an empty sequence simply
            // writes nothing, and FillFieldData adds each field to the record.
            if (fields != null)
            {
                foreach (DataContractDataValues.FieldData fieldData in fields)
                {
                    this.FillFieldData(fieldData, targetRecord);
                }
            }

            if (rawFields != null)
            {
                foreach (DataContractDataValues.UntypedFieldData rawField in rawFields)
                {
                    this.FillUntypedData(rawField, targetRecord);
                }
            }

            switch (formStatus)
            {
                case DataContractDataValues.FormStatus.Changed:
                    targetRecord.FormStatus = Blaise.Data.Shared.FormStatus.Changed;
                    break;
                case DataContractDataValues.FormStatus.Completed:
                    targetRecord.FormStatus = Blaise.Data.Shared.FormStatus.Completed;
                    break;
            }
        }

        /// <summary>
        /// Fills the untyped data.
        /// </summary>
        /// <param name="fieldData">The field data.</param>
        /// <param name="iUpdateRecord">The i update record.</param>
        internal virtual void FillUntypedData(DataContractDataValues.UntypedFieldData fieldData, IUpdateRecord iUpdateRecord)
        {
            // The null checks sit before the try, so these ArgumentNullExceptions reach the caller
            // even though they derive from the swallowed ArgumentException.
            if (fieldData == null)
            {
                throw new ArgumentNullException("fieldData");
            }

            if (iUpdateRecord == null)
            {
                throw new ArgumentNullException("iUpdateRecord");
            }

            try
            {
                // The field is addressed by name and its value given as a string for the record to
                // convert. An unknown name, or a value that fails to parse or overflows, is
                // swallowed, so the caller's loop carries on to the next field.
                iUpdateRecord.Fields.SetUntypedValue(fieldData.FieldName, fieldData.ValueAsString);
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }
        
        /// <summary>
        /// Fills the field data.
        /// </summary>
        /// <param name="fieldData">The field data.</param>
        /// <param name="iUpdateRecord">The i update record.</param>
        /// <exception cref="System.ArgumentException">fieldData.BasicFieldDefinition is null</exception>
        public virtual void FillFieldData(DataContractDataValues.FieldDataEx fieldData, IUpdateRecordEx iUpdateRecord)
        {
            if (fieldData == null)
            {
                throw new ArgumentNullException("fieldData");
            }

            if (iUpdateRecord == null)
            {
                throw new ArgumentNullException("iUpdateRecord");
            }

            // The definition supplies the field name, so without it the field cannot be located.
            if (fieldData.BasicFieldDefinition == null)
            {
                throw new ArgumentException("fieldData.BasicFieldDefinition is null");
            }

            // The field is looked up by name among the record's update fields rather than added,
            // as the FieldData overload does.
            IUpdateField updateField = iUpdateRecord.UpdateFields.GetUpdateField(fieldData.BasicFieldDefinition.Name);

            // A primary key field keeps the answer it has (as RouteEngineFacade's untyped assignment does); an
            // empty one, or any non-key field, takes the incoming answer.
            if (updateField.Value.AnswerStatus == Data.DataValues.AnswerStatus.Empty || !updateField.IsPrimaryKeyField)
            {
                this.FillUpdateField(updateField, fieldData.Answer);
            }

            // Properties are written after the answer, whether or not the answer was kept. A
            // property name the field does not know gets null from GetProperty and is skipped.
            if (fieldData.FieldPropertyValues != null)
            {
                foreach (DataContractDataValues.FieldPropertyData fieldProperty in fieldData.FieldPropertyValues)
                {
                    IPropertyData property = updateField.GetProperty(fieldProperty.Name);
                    if (property != null)
                    {
                        // Property values go through the same status handling as answers, so a
                        // special answer or an empty status applies to a property too.
                        this.FillDataValue(property.Value, fieldProperty.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the field data.
        /// </summary>
        /// <param name="fieldData">The field data.</param>
        /// <param name="iUpdateRecord">The i update record.</param>
        /// <exception cref="System.ArgumentException">fieldData.BasicFieldDefinition is null</exception>
        public virtual void FillFieldData(DataContractDataValues.FieldData fieldData, IUpdateRecord iUpdateRecord)
        {
            if (fieldData == null)
            {
                throw new ArgumentNullException("fieldData");
            }

            if (iUpdateRecord == null)
            {
                throw new ArgumentNullException("iUpdateRecord");
            }

            if (fieldData.BasicFieldDefinition == null)
            {
                throw new ArgumentException("fieldData.BasicFieldDefinition is null");
            }

            // The field is added with its data-contract type converted by ConvertToType. For an
            // unlisted type that conversion throws InvalidOperationException before anything is
            // added.
            IFieldData iFieldData = iUpdateRecord.Fields.Add(fieldData.BasicFieldDefinition.Name, this.ConvertToType(fieldData.BasicFieldDefinition.FieldType));
            // The cast yields null when the added field is not an update field; such a field has
            // no primary-key flag and is always filled.
            IUpdateField updateField = iFieldData as IUpdateField;
            
            // For example, a key update field already holding an answer keeps it, while a field
            // added as a plain IFieldData is overwritten.
            if (iFieldData.Value.AnswerStatus == Data.DataValues.AnswerStatus.Empty || updateField == null || !updateField.IsPrimaryKeyField)
            {
                this.FillUpdateField(iFieldData, fieldData.Answer);
            }
        }

        /// <summary>
        /// Fills the update field.
        /// </summary>
        /// <param name="updateField">The update field.</param>
        /// <param name="baseAnswerValue">The base answer value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// baseAnswerValue
        /// or
        /// updateField
        /// </exception>
        public virtual void FillUpdateField(IFieldData updateField, BaseAnswerValue baseAnswerValue)
        {
            if (baseAnswerValue == null)
            {
                throw new ArgumentNullException("baseAnswerValue");
            }

            if (updateField == null)
            {
                throw new ArgumentNullException("updateField");
            }

            // The work is done on the field's value, so this path and the property path in
            // FillFieldData share FillDataValue.
            this.FillDataValue(updateField.Value, baseAnswerValue);
        }

        /// <summary>
        /// Converts the answer values.
        /// </summary>
        /// <param name="dataValue">The data value.</param>
        /// <param name="baseAnswerValue">The base answer value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// baseAnswerValue
        /// or
        /// updateValue
        /// </exception>
        public virtual void FillDataValue(IDataValue dataValue, BaseAnswerValue baseAnswerValue)
        {
            if (baseAnswerValue == null)
            {
                throw new ArgumentNullException("baseAnswerValue");
            }

            if (dataValue == null)
            {
                throw new ArgumentNullException("updateValue");
            }

            // Only ArgumentOutOfRangeException is swallowed here; the InvalidOperationException
            // for an unknown data type still reaches the caller.
            try
            {
                // For example, a Response answer with a base value writes that value through the
                // type switch, and a Response with no base value leaves the target as it was. A
                // SpecialAnswer sets only the special answer, and any other status clears the
                // value.
                switch (baseAnswerValue.Status)
                {
#pragma warning disable 612,618
                    case DataContract.Common.Values.AnswerValues.AnswerStatus.Response:
#pragma warning restore 612,618
                        if (baseAnswerValue.BaseValue != null)
                        {
                            // This resolves to the object-value overload, not the IFieldData one,
                            // because dataValue is an IDataValue.
                            this.FillUpdateField(dataValue, baseAnswerValue.BaseValue);
                        }

                        break;

#pragma warning disable 612,618
                    case DataContract.Common.Values.AnswerValues.AnswerStatus.SpecialAnswer:
#pragma warning restore 612,618
                        dataValue.SpecialAnswer = baseAnswerValue.SpecialAnswer;
                        break;

                    default:
                        dataValue.Clear();
                        break;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Fills the update field.
        /// </summary>
        /// <param name="iDataValue">The i data value.</param>
        /// <param name="baseObjectValue">The base object value.</param>
        /// <exception cref="System.InvalidOperationException">Unknown DataType</exception>
        public virtual void FillUpdateField(IDataValue iDataValue, BaseObjectValue baseObjectValue)
        {
#pragma warning disable 612,618
            // The target value's own data type picks the case. Each case writes only when the
            // source object and the target both have the expected runtime types; any mismatch
            // leaves the target unchanged without error.
            switch (iDataValue.DataType)
            {
                case VDataValues.DataType.String:

                    StringObjectValue stringObjectValue = baseObjectValue as StringObjectValue;
                    IDataValue<string> stringDataValue = iDataValue as IDataValue<string>;
                    if (stringObjectValue != null && stringDataValue != null)
                    {
                        stringDataValue.Value = stringObjectValue.Value;
                    }

                    break;

                case VDataValues.DataType.Real:

                    IDataValue<decimal> realDataValue = iDataValue as IDataValue<decimal>;

                    // A real field takes only a decimal source; an integer source is ignored here,
                    // unlike in the integer case below.
                    if (baseObjectValue.DataType == ValueDataType.Decimal && realDataValue != null)
                    {
                        if (baseObjectValue is DecimalObjectValue)
                        {
                            realDataValue.Value = ((DecimalObjectValue)baseObjectValue).Value;
                        }
                    }

                    break;

                case VDataValues.DataType.Integer:

                    // decimal.MinValue marks that no value was found, so a source that is neither a
                    // decimal real nor an integer (the form DataConversion sends integer answers in) leaves
                    // the integer field unchanged; a genuine value of decimal.MinValue is ignored
                    // the same way.
                    decimal decimalValue = decimal.MinValue;
                    IDataValue<decimal> intDataValue;
                    if (baseObjectValue.DataType == ValueDataType.Decimal)
                    {
                        if (baseObjectValue is DecimalObjectValue)
                        {
                            decimalValue = ((DecimalObjectValue)baseObjectValue).Value;
                        }
                    }
                    else if (baseObjectValue is IntegerObjectValue)
                    {
                        // For example, an IntegerObjectValue of 42 gives decimalValue 42, which is
                        // written as 42m to the field.
                        decimalValue = ((IntegerObjectValue)baseObjectValue).Value;
                    }

                    // Integer fields are held as decimal values, so the target is cast to
                    // IDataValue<decimal>, not to an int type.
                    intDataValue = iDataValue as IDataValue<decimal>;
                    if (intDataValue != null && decimalValue != decimal.MinValue)
                    {
                        intDataValue.Value = decimalValue;
                    }

                    break;

                case VDataValues.DataType.Date:

                    DateObjectValue dateObjectValue = baseObjectValue as DateObjectValue;
                    IDataValue<DateTime> dateTimeDataValue = iDataValue as IDataValue<DateTime>;
                    if (dateObjectValue != null && dateTimeDataValue != null)
                    {
                        dateTimeDataValue.Value = dateObjectValue.Value;
                    }

                    break;

                case VDataValues.DataType.Time:

                    TimeObjectValue timeObjectValue = baseObjectValue as TimeObjectValue;
                    IDataValue<DateTime> timeDataValue = iDataValue as IDataValue<DateTime>;
                    if (timeObjectValue != null && timeDataValue != null)
                    {
                        // The time of day is added to today's date at midnight. A time of 14:30 is
                        // therefore stored as the calling day's date at 14:30.
                        timeDataValue.Value = DateTime.Today.Add(timeObjectValue.Value);
                    }

                    break;

                case VDataValues.DataType.Enumeration:
                    // Enumeration answers must arrive as integer object values and are written to
                    // an int-typed target.
                    IntegerObjectValue integerObjectValue = baseObjectValue as IntegerObjectValue;
                    IDataValue<int> dataValue = iDataValue as IDataValue<int>;
                    if (integerObjectValue != null && dataValue != null)
                    {
                        dataValue.Value = integerObjectValue.Value;
                    }

                    break;

                case VDataValues.DataType.Boolean:

                    // Boolean fields take their value as a string, through the same string types
                    // as the String case.
                    StringObjectValue stringObjValue = baseObjectValue as StringObjectValue;
                    IDataValue<string> stringDataVal = iDataValue as IDataValue<string>;
                    if (stringObjValue != null && stringDataVal != null)
                    {
                        stringDataVal.Value = stringObjValue.Value;
                    }

                    break;

                case VDataValues.DataType.Set:

                    ListOfIntegersObjectValue intListValue = baseObjectValue as ListOfIntegersObjectValue;
                    IDataValue<int[]> intArray = iDataValue as IDataValue<int[]>;
                    if (intListValue != null && intArray != null)
                    {
                        // ToArray copies the list into a new array, so later changes to the source
                        // list do not reach the field.
                        intArray.Value = intListValue.Value.ToArray();
                    }

                    break;

                default:
                    // Any data type without a case above throws, and FillDataValue does not catch
                    // it.
                    throw new InvalidOperationException("Unknown DataType");
            }
#pragma warning restore 612,618
        }

        /// <summary>
        /// Fills the key value.
        /// </summary>
        /// <param name="dataValidator">The data validator.</param>
        /// <param name="response">The response.</param>
        /// <param name="getSession">if set to <c>true</c> [get session].</param>
        public virtual void FillKeyValue(IRouteEngine dataValidator, IKeyValueResponse response, bool getSession)
        {
            // The flag is passed straight to the engine; a null result leaves the response
            // untouched.
            IKeyValueResult keyValueResult = dataValidator.GetPrimaryKeyValue(getSession);
            if (keyValueResult != null)
            {
                response.KeyValue = keyValueResult.KeyValue;
                response.SessionDataObtained = keyValueResult.SessionDataObtained;

                // DataFields is replaced only when key fields are returned. Each key field becomes
                // a FieldData whose definition carries its name and data type, and whose answer is
                // converted from the field's value.
                if (keyValueResult.KeyFields != null)
                {
                    List<DataContractDataValues.FieldData> dataFields = new List<DataContractDataValues.FieldData>();
                    foreach (IDataField dataField in keyValueResult.KeyFields)
                    {
                        DataContractDataValues.FieldData fieldData = new DataContractDataValues.FieldData();
                        fieldData.BasicFieldDefinition = new DataContract.Common.BasicFieldDefinition.BasicFieldDefinition(dataField.Name, dataField.Value.DataType);
                        fieldData.Answer = DataConversion.DataContractConvert.DataValueToAnswerValue(dataField.Value, fieldData.BasicFieldDefinition.FieldType);
                        dataFields.Add(fieldData);
                    }

                    response.DataFields = dataFields;
                }

                // The active field name is copied only when one is present. The validator's
                // parallel and language names then go into RulesState only if the response already
                // has one.
                if (!string.IsNullOrEmpty(keyValueResult.ActiveFieldName))
                {
                    response.ActiveFieldName = keyValueResult.ActiveFieldName;
                    if (response.RulesState != null)
                    {
                        response.RulesState.ParallelName = dataValidator.ParallelName;
                        response.RulesState.LanguageName = dataValidator.LanguageName;
                    }
                }
            }
        }

        /// <summary>
        /// Converts to type.
        /// </summary>
        /// <param name="fieldDataType">Type of the field data.</param>
        /// <returns>DataType</returns>
        /// <exception cref="System.InvalidOperationException">Unknown FieldDefinitionType</exception>
        public virtual VDataValues.DataType ConvertToType(DataContract.Common.BasicFieldDefinition.FieldDefinitionType fieldDataType)
        {
#pragma warning disable 612,618
            // Each of the eight listed data-contract types maps to the member of the same name;
            // any other value throws InvalidOperationException.
            switch (fieldDataType)
            {
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.String:
                    return VDataValues.DataType.String;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Real:
                    return VDataValues.DataType.Real;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Time:
                    return VDataValues.DataType.Time;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Date:
                    return VDataValues.DataType.Date;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Integer:
                    return VDataValues.DataType.Integer;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Boolean:
                    return VDataValues.DataType.Boolean;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Set:
                    return VDataValues.DataType.Set;
                case DataContract.Common.BasicFieldDefinition.FieldDefinitionType.Enumeration:
                    return VDataValues.DataType.Enumeration;
                default:
                    throw new InvalidOperationException("Unknown FieldDefinitionType");
            }
#pragma warning restore 612,618
        }
    }
}
