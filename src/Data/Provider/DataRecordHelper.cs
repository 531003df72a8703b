/*
 * Moves data-record values between the runtime field objects, ADO.NET DataRows and DbType or
 * System.Type codes, and several text forms. Whole records travel as compressed byte streams
 * through WriteCompressedData and ReadCompressedData. Key strings are built by joining fixed-width
 * text for each key field, so that keys built from the same fields line up column for column.
 * Readers turn a field's value into a plain object, display text or command text, and the SetValue
 * overloads convert plain objects back into the field's own data type. SetRecordData loads a
 * DataRow either from its DataStream blob or column by column through SetFieldData, which hands
 * each cell to SetValue.
 */
namespace PritaNor.Blaise.Data.Provider {
    using PritaNor.Blaise.Data.DataStructure;
    using PritaNor.Blaise.Data.DataValues;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Data.DAL;
    using PritaNor.Blaise.Data.Interface;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Expressions;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Meta.ValueTypes;
    using System.IO;
    using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
    using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
    using FunctionTypeEnum = PritaNor.Blaise.Data.Shared.FunctionTypeEnum;
    using Convert = System.Convert;
    using ClassificationValue = PritaNor.Blaise.Data.DataValues.ClassificationValue;
    using DateValue = PritaNor.Blaise.Data.DataValues.DateValue;
    using EnumerationValue = PritaNor.Blaise.Data.DataValues.EnumerationValue;
    using IntegerValue = PritaNor.Blaise.Data.DataValues.IntegerValue;
    using RealValue = PritaNor.Blaise.Data.DataValues.RealValue;
    using SetValue = PritaNor.Blaise.Data.DataValues.SetValue;
    using StringValue = PritaNor.Blaise.Data.DataValues.StringValue;
    using TimeValue = PritaNor.Blaise.Data.DataValues.TimeValue;
    using ICategory = PritaNor.Blaise.Meta.Runtime.Types.ICategory;
    using IIntegerType = PritaNor.Blaise.Meta.Runtime.Types.IIntegerType;
    using IRealType = PritaNor.Blaise.Meta.Runtime.Types.IRealType;
    using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;
    using IStringType = PritaNor.Blaise.Meta.Runtime.Types.IStringType;

    internal static partial class DataRecordHelper {
        /// <summary>
        /// Fixed width, in characters, used to right-align enumeration codes, form IDs and reals
        /// without a decimal count in key strings; it is also the text size GetOutputTextSize
        /// reports for a set type without a cardinality.
        /// </summary>
        internal const int MAX_NUMBER_SIZE = 18;

        /// <summary>
        /// Serialises the whole record into a fresh memory stream and returns its bytes; the stream
        /// is disposed before returning, so the array outlives it.
        /// </summary>
        internal static byte[] GetCompressedData(IDataRecord dataRecord) {
            using (MemoryStream stream = new MemoryStream()) {
                dataRecord.WriteCompressedData(stream);
                // ToArray returns only the bytes written, not the unused tail of the buffer.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it. After writing, its Position is
        /// at the end, so a reader must seek back to 0 before reading the record bytes.
        /// </summary>
        internal static MemoryStream GetRecordStream(IDataRecord dataRecord) {
            MemoryStream stream = new MemoryStream();
            dataRecord.WriteCompressedData(stream);
            return stream;
        }
        /// <summary>
        /// Writes the compressed record bytes into one cell of the row. The DataRow indexer throws
        /// if the table has no column of that name, and the column must accept a byte[] value.
        /// </summary>
        internal static void StoreRecordStream(IDataRecord source, DataRow target, string columnName) {
            using (MemoryStream stream = new MemoryStream()) {
                source.WriteCompressedData(stream);
                // ToArray stores only the bytes written, not the unused tail of the buffer.
                target[columnName] = stream.ToArray();
            }
        }

        /// <summary>
        /// Replaces the record's data with what is decoded from the given bytes. The MemoryStream
        /// constructor throws ArgumentNullException when bytes is null, so a missing blob has to be
        /// caught before this call.
        /// </summary>
        internal static void SetRecordStream(IDataRecord dataRecord, byte[] bytes) {
            using (MemoryStream stream = new MemoryStream(bytes)) {
                dataRecord.ReadCompressedData(stream);
            }
        }
        /// <summary>
        /// Same as the IDataRecord overload, for a stored record: the stream is left positioned at
        /// its end and belongs to the caller.
        /// </summary>
        internal static MemoryStream GetRecordStream(IStoredRecord storedRecord) {
            MemoryStream stream = new MemoryStream();
            storedRecord.WriteCompressedData(stream);
            return stream;
        }

        /// <summary>
        /// Decodes the bytes into the stored record; as with the IDataRecord overload, null bytes
        /// make the MemoryStream constructor throw.
        /// </summary>
        internal static void SetRecordStream(IStoredRecord storedRecord, byte[] bytes) {
            using (MemoryStream stream = new MemoryStream(bytes)) {
                storedRecord.ReadCompressedData(stream);
            }
        }

        /// <summary>
        /// Builds a key string from a user-typed search argument by writing each part into the
        /// matching key field of the record and then formatting that field the way stored keys are
        /// formatted. The record is used as scratch space, so its previous data is lost.
        /// </summary>
        internal static string GetKeyValue(string searchArgument, IKeyDefinition keyDefinition, IDataRecord dataRecord) {
            StringBuilder keyValue = new StringBuilder();
            IDataField field = null;
            // The record is cleared first so that key fields without a matching part are left
            // empty, not holding values from an earlier call, which keeps them from leaking into
            // the key text.
            dataRecord.ClearData();
            // Semicolons and commas both separate parts, so "12;A" and "12,A" both give the parts
            // "12" and "A".
            string[] vals= searchArgument.Split(new char[]{';', ','});
            // Parts are paired with key fields by position. Extra parts beyond the key's field
            // count are ignored, and key fields beyond the number of parts add nothing to the key.
            for (int i = 0; i < vals.Length && i < keyDefinition.Fields.Count; i++) {
                INameExpression field_expr = keyDefinition.Fields[i];
                field = dataRecord.GetField(field_expr.ToString()) as IDataField;
                // A key field the record cannot resolve as an IDataField is skipped, so the parts
                // after it still go to their own positions.
                if (field != null) {
                    try {
                        DataRecordHelper.SetValue(field, vals[i]);
                        keyValue.Append(DataRecordHelper.GetKeyValue(field));
                    }
                    catch (Exception e) {
                        // Conversion and formatting errors are rethrown as a plain Exception whose
                        // text names the part and the field; only the inner message survives, not
                        // the inner exception object.
                        throw new Exception("Unable to set value (" + vals[i] + " for field " + field.Name + ".\n\r\n\r" +
                            "The following error occured:\n\r\n\r" + e.Message);
                    }
                }
            }
            return keyValue.ToString();
        }

        /// <summary>
        /// Joins the key text of each listed field in list order, reading the values from
        /// dataRecord, not from the listed field objects; the listed fields only supply the
        /// FullName to look up.
        /// </summary>
        internal static string GetKeyValue(List<IDataField> keyFields, IDataRecord dataRecord) {
            StringBuilder key = new StringBuilder();
            IDataField field = null;
            for (int i = 0; i < keyFields.Count; i++) {
                field = dataRecord.GetField(keyFields[i].FullName) as IDataField;                
                key.Append(GetKeyValue(field));
            }
            return key.ToString();
        }

        /// <summary>
        /// Joins the key text of the key's fields in the order the key enumerates them; a null key
        /// gives an empty string.
        /// </summary>
        internal static string GetKeyValue(IKey key) {
            StringBuilder keyValue = new StringBuilder();
            if (key != null) {
                foreach (IDataField field in key.Fields) {
                    keyValue.Append(DataRecordHelper.GetKeyValue(field));
                }
            }
            return keyValue.ToString();
        }
        /// <summary>
        /// Each IFieldData supplies the value while the record's field of the same name supplies
        /// the type metadata, since the padding widths come from the field definition.
        /// </summary>
        internal static string GetKeyValue(IEnumerable<IFieldData> keyFields, IDataRecord dataRecord) {
            StringBuilder key = new StringBuilder();
            foreach (IFieldData field in keyFields) {
                IDataField dataField = dataRecord.GetField(field.Name) as IDataField;                
                key.Append(GetKeyValue(field, dataField));
            }
            return key.ToString();
        }


        /// <summary>
        /// Returns the fixed text width for a field's type, as used for padding special-answer
        /// codes in GetValueText. Dates and times take 8 characters. Classification and enumeration
        /// types use their KeyLength, reals and integers their GetMaxLength. A data type not listed
        /// in the switch gives -1.
        /// </summary>
        internal static int GetOutputTextSize(IDataField field) {
            int size = -1;
            DataType dataType = field.Value.DataType;
            switch (dataType) {
                case DataType.Date:
                    size = 8;
                    break;
                case DataType.Time:
                    size = 8;
                    break;
                case DataType.Classification:
                    // The type is looked up by name on the field's meta entity; if it is not a
                    // classification type the cast gives null and the property read throws.
                    size = (field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IClassificationType).KeyLength;                    
                    break;
                case DataType.Enumeration:
                    size = (field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IEnumerationType).KeyLength;     
                    break;
                case DataType.Real:
                    size = (field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IRealType).GetMaxLength();
                    break;
                case DataType.Integer:
                    size = (field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IIntegerType).GetMaxLength();
                    break;
                case DataType.Set:
                    ISetType set=field.Definition.MetaEntity.GetType(field.Definition.TypeName) as ISetType;
                    // A set with a declared cardinality uses that count as its width; otherwise
                    // the width falls back to MAX_NUMBER_SIZE, 18.
                    if (set.Cardinality != null){
                        size = set.Cardinality.Value;                      
                    }
                    else{
                        size = MAX_NUMBER_SIZE;
                    }
                    break;
                case DataType.String:                    
                    IStringType stringType = field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IStringType;
                    if (stringType.MaxLength != null){
                        size = stringType.MaxLength.Value;
                    }                                        
                    else{
                        // A string type without a maximum length is taken as 255 characters wide.
                        size = 255;
                    }
                    break;
            }
            return size;
        }

        /// <summary>
        /// Produces display text for a field. Response values are formatted by data type, refusals
        /// and don't-knows become fixed-width numeric codes, and every other answer status gives an
        /// empty string.
        /// </summary>
        internal static string GetValueText(IDataField field, bool codeName = false) {
            IDataValue dataValue = field.Value;
            IEnumerationType enumerationType = null;

            switch (dataValue.AnswerStatus) {
                case AnswerStatus.Response:
                    switch (dataValue.DataType) {
                        case DataType.Date:
                            // ToShortDateString and ToShortTimeString follow the current culture,
                            // so this text is meant for display and not for parsing or keys.
                            return (dataValue as IDataValue<DateTime>).Value.ToShortDateString();
                        case DataType.Time:
                            return (dataValue as IDataValue<DateTime>).Value.ToShortTimeString();
                        case DataType.Real:
                            return (dataValue as IDataValue<decimal>).Value.ToString();
                        case DataType.Integer:
                            return (dataValue as IDataValue<decimal>).Value.ToString();
                        case DataType.Enumeration:
                            IDataValue<int> enumeration = dataValue as IDataValue<int>;
                            // With codeName set, the code is swapped for the category name when
                            // the enumeration type contains it; a code with no category falls back
                            // to the number as text.
                            if (codeName) {
                                enumerationType = field.Definition.MetaEntity.GetType(field.Definition.TypeName) as IEnumerationType;
                                int codeIndex = enumerationType.Categories.IndexOf(enumeration.Value);
                                if (codeIndex >= 0) {
                                    return enumerationType.Categories[codeIndex].Name;
                                }
                                else {
                                    return enumeration.Value.ToString();
                                }
                            }
                            else {
                                return enumeration.Value.ToString();
                            }
                        case DataType.Set:
                            IDataValue<int[]> set = dataValue as IDataValue<int[]>;
                            string[] data = new string[set.Value.Length];
                            // Set members are written in array order and joined with '-', so {1,
                            // 4, 7} becomes "1-4-7" and an empty set becomes "".
                            for (int i = set.Value.GetLowerBound(0); i <= set.Value.GetUpperBound(0); i++) {
                                data[i] = set.Value[i].ToString();
                            }
                            return string.Join("-", data);
                        case DataType.String:
                            return (dataValue as IDataValue<string>).Value;
                        default:
                            break;
                    }
                    // Response types without a case here, such as Classification, leave the switch
                    // and end at the empty string returned below.
                    break;
                case AnswerStatus.SpecialAnswer:
                    // The special answer name is lower-cased before matching, so "Refusal" and
                    // "REFUSAL" both take the refusal branch.
                    switch ((dataValue as ICoreDataValue).SpecialAnswer.ToLower()) {
                        case "refusal":
                            string refused = "8";
                            // A refusal is an 8 left-padded with 9s to the type's text width: a
                            // width of 3 gives "998". A don't-know below is all 9s: a width of 3
                            // gives "999". A width of 1 leaves just "8" or "9".
                            refused = refused.PadLeft(GetOutputTextSize(field), '9');
                            return refused;                            
                        case "dontknow":
                            string dontknow = "9";
                            dontknow = dontknow.PadLeft(GetOutputTextSize(field), '9');
                            return dontknow;                            
                        // Special answers other than refusal and don't-know give null, unlike
                        // other unhandled cases, which give an empty string.
                        default:
                            return null;
                    }
                default:
                    break;
            }
            // Reached for Empty or any other non-response status and for unhandled response types.
            return string.Empty;
        }

        /// <summary>
        /// Resolves the field's Blaise type by looking its TypeName up on its own meta entity;
        /// callers cast the result to the specific type interface they need.
        /// </summary>
        internal static IBaseType GetBaseType(IFieldPropertyDefinition definition){
            return definition.MetaEntity.GetType(definition.TypeName);
        }

        internal static IBaseType GetBaseType(IFieldInformation definition)
        {
            return definition.MetaEntity.GetType(definition.TypeName);
        }
        /// <summary>
        /// Formats a field value as text for a command line. Dates become dd-mm-yyyy, times
        /// hh:mm:ss, strings are wrapped in double quotes and special answers are given by name.
        /// Empty and other statuses give an empty string.
        /// </summary>
        internal static string GetCommandLineFieldValueString(IDataField dataField)
        {
            IDataValue dataValue = dataField.Value;
            IRealType realType;
            switch (dataValue.AnswerStatus)
            {
                case AnswerStatus.Response:
                    switch (dataValue.DataType)
                    {
                        case DataType.Date:
                            {
                                IDataValue<DateTime> dateValue = dataValue as IDataValue<DateTime>;
                                // Day and month are zero-padded to two digits while the year is
                                // written as is; 5 March 2021 gives "05-03-2021".
                                return string.Format("{0}-{1}-{2}", Convert.ToString(dateValue.Value.Day).PadLeft(2, '0'), Convert.ToString(dateValue.Value.Month).PadLeft(2, '0'), dateValue.Value.Year);
                            }
                        case DataType.Time:
                            {
                                IDataValue<DateTime> timeValue = dataValue as IDataValue<DateTime>;
                                // Each part is zero-padded to two digits, so 9:05:07 gives
                                // "09:05:07"; milliseconds are dropped.
                                return string.Format("{0}:{1}:{2}", Convert.ToString(timeValue.Value.Hour).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Minute).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Second).PadLeft(2, '0'));
                            }
                        case DataType.Real:
                            realType = GetBaseType(dataField.Definition) as IRealType;
                            IDataValue<decimal> realValue = dataValue as IDataValue<decimal>;
                            // A real with no decimal count, or a count of 0, falls through to
                            // plain Convert.ToString, which keeps whatever scale the decimal value
                            // carries.
                            if (realType.Decimals != null)
                            {                                
                                if (realType.Decimals.Value > 0)
                                {
                                    // The value is written with the type's number of decimal
                                    // places; 3.5 with 2 decimals gives "3.50".
                                    return realValue.Value.ToString("F" + realType.Decimals.Value);
                                }
                            }
                            // Convert.ToString and the "F" format both use the current culture's
                            // decimal separator.
                            return (Convert.ToString(realValue.Value));                            
                        case DataType.Integer:
                            IIntegerType integerType = GetBaseType(dataField.Definition) as IIntegerType;
                            return Convert.ToString((dataValue as IDataValue<decimal>).Value);
                        case DataType.Enumeration:
                            IDataValue<int> enumeration = dataValue as IDataValue<int>;
                            return Convert.ToString(enumeration.Value);
                        case DataType.Set:
                            IDataValue<int[]> set = dataValue as IDataValue<int[]>;
                            string[] data = new string[set.Value.Length];
                            for (int i = set.Value.GetLowerBound(0); i <= set.Value.GetUpperBound(0); i++){
                                data[i] = set.Value[i].ToString();
                            }
                            return string.Join("-", data);
                        // Classification values are already text and are returned unchanged.
                        case DataType.Classification:
                            return (dataValue as IDataValue<string>).Value;
                        case DataType.String:
                            IStringType stringType = GetBaseType(dataField.Definition) as IStringType;
                            // Only strings are quoted, so "abc" is written as "\"abc\"" while
                            // numbers stay bare.
                            return string.Format("\"{0}\"",(dataValue as IDataValue<string>).Value);
                        default:
                            break;
                    }
                    break;
                case AnswerStatus.SpecialAnswer:
                    // A special answer is given by its name, not as a numeric code as GetValueText
                    // does.
                    return (dataValue as ICoreDataValue).SpecialAnswer;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats a field value for use as a parameter. The output matches
        /// GetCommandLineFieldValueString case for case except that strings are returned without
        /// surrounding quotes.
        /// </summary>
        internal static string GetParameterFieldValueString(IDataField dataField)
        {
            IDataValue dataValue = dataField.Value;
            IRealType realType;
            switch (dataValue.AnswerStatus)
            {
                case AnswerStatus.Response:
                    switch (dataValue.DataType)
                    {
                        case DataType.Date:
                            {
                                IDataValue<DateTime> dateValue = dataValue as IDataValue<DateTime>;
                                return string.Format("{0}-{1}-{2}", Convert.ToString(dateValue.Value.Day).PadLeft(2, '0'), Convert.ToString(dateValue.Value.Month).PadLeft(2, '0'), dateValue.Value.Year);
                            }
                        case DataType.Time:
                            {
                                IDataValue<DateTime> timeValue = dataValue as IDataValue<DateTime>;
                                return string.Format("{0}:{1}:{2}", Convert.ToString(timeValue.Value.Hour).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Minute).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Second).PadLeft(2, '0'));
                            }
                        case DataType.Real:
                            realType = GetBaseType(dataField.Definition) as IRealType;
                            IDataValue<decimal> realValue = dataValue as IDataValue<decimal>;

                            // As in the command-line form, the "F" format is used only when the
                            // type declares a positive decimal count; 3.5 with 2 decimals gives
                            // "3.50".
                            if (realType.Decimals != null)
                            {
                                if (realType.Decimals.Value > 0)
                                {
                                    return realValue.Value.ToString("F" + realType.Decimals.Value);
                                }
                            }
                            return (Convert.ToString(realValue.Value));                            
                        case DataType.Integer:
                            IIntegerType integerType = GetBaseType(dataField.Definition) as IIntegerType;
                            return Convert.ToString((dataValue as IDataValue<decimal>).Value);
                        case DataType.Enumeration:
                            IDataValue<int> enumeration = dataValue as IDataValue<int>;
                            return Convert.ToString(enumeration.Value);
                        case DataType.Set:
                            IDataValue<int[]> set = dataValue as IDataValue<int[]>;
                            string[] data = new string[set.Value.Length];
                            for (int i = set.Value.GetLowerBound(0); i <= set.Value.GetUpperBound(0); i++)
                            {
                                data[i] = set.Value[i].ToString();
                            }
                            return string.Join("-", data);
                        case DataType.Classification:
                            return (dataValue as IDataValue<string>).Value;
                        case DataType.String:
                            IStringType stringType = GetBaseType(dataField.Definition) as IStringType;
                            // The raw string is returned, with no quotes and no padding.
                            return (dataValue as IDataValue<string>).Value;
                        default:
                            break;
                    }
                    break;
                case AnswerStatus.SpecialAnswer:
                    return (dataValue as ICoreDataValue).SpecialAnswer;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats one key field as fixed-width text so that concatenated keys from the same key
        /// definition keep each field at the same offset. The value comes from field, and the type
        /// sizes come from dataField's definition. Numbers are right-aligned with spaces; for
        /// non-negative values this makes ordinal string order match numeric order, because a space
        /// sorts before any digit.
        /// </summary>
        internal static string GetKeyValue(IFieldData field, IDataField dataField) {
            IDataValue dataValue = field.Value;
            IStringType stringType = null;
            IRealType realType;
            switch (dataValue.AnswerStatus) {
                case AnswerStatus.Response:
                    switch (dataValue.DataType) {
                        case DataType.Date:
                            {
                                IDataValue<DateTime> dateValue = dataValue as IDataValue<DateTime>;
                                // Dates become yyyymmdd with the month and day zero-padded; 5
                                // March 2021 gives "20210305".
                                return string.Format(@"{0}{1}{2}", dateValue.Value.Year, Convert.ToString(dateValue.Value.Month).PadLeft(2, '0'), Convert.ToString(dateValue.Value.Day).PadLeft(2, '0'));
                            }
                        case DataType.Time: {
                                IDataValue<DateTime> timeValue = dataValue as IDataValue<DateTime>;
                                // Times keep milliseconds and zero-pad every part; 9:05:07.042
                                // gives "09:05:07.042".
                                return string.Format(@"{0}:{1}:{2}.{3}", Convert.ToString(timeValue.Value.Hour).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Minute).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Second).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Millisecond).PadLeft(3, '0'));
                            }
                        case DataType.Real:
                            realType = GetBaseType(dataField.Definition) as IRealType;
                            IDataValue<decimal> realValue = dataValue as IDataValue<decimal>;                            
                            if (realType.Decimals != null) {
                                if (realType.Decimals.Value > 0) {
                                    string decimals = string.Empty;

                                    return string.Format(@"{0}.{1}", Convert.ToString(realValue.Value).PadLeft(realType.MaxLength.Value - realType.Decimals.Value - 1, ' '), decimals.PadRight(realType.Decimals.Value, ' '));
                                }
                            }
                            // A real with no positive decimal count is right-aligned to
                            // MAX_NUMBER_SIZE; 12.5 gives 14 spaces followed by "12.5". PadLeft
                            // never truncates, so longer text keeps its full length.
                            return Convert.ToString(realValue.Value).PadLeft(MAX_NUMBER_SIZE, ' ');
                        case DataType.Integer:
                            IIntegerType integerType = GetBaseType(dataField.Definition) as IIntegerType;
                            // Integers are right-aligned to the type's maximum length; 42 with a
                            // maximum length of 5 gives "   42".
                            return Convert.ToString((dataValue as IDataValue<decimal>).Value).PadLeft(integerType.GetMaxLength(), ' ');
                        case DataType.Enumeration:
                            // Enumeration codes are right-aligned to 18 characters whatever the
                            // enumeration's size.
                            return Convert.ToString((dataValue as IDataValue<int>).Value).PadLeft(MAX_NUMBER_SIZE, ' ');
                        case DataType.Set:
                            IDataValue<int[]> set = dataValue as IDataValue<int[]>;
                            string[] data = new string[set.Value.Length];
                            for (int i = set.Value.GetLowerBound(0); i <= set.Value.GetUpperBound(0); i++) {
                                // Each member is padded to 3 characters before joining, so {1, 12}
                                // gives "  1- 12". The whole text is then right-aligned to 255
                                // characters. ConvertSetStringToInts can read this back because
                                // the integer conversion it uses allows surrounding spaces.
                                data[i] = set.Value[i].ToString().PadLeft(3, ' ');
                            }
                            return string.Join("-", data).PadLeft(255, ' ');
                        case DataType.Classification:
                            // Classification text is used as is, without padding.
                            return (dataValue as IDataValue<string>).Value;
                        case DataType.String:
                            stringType = GetBaseType(dataField.Definition) as IStringType;
                            // Strings are left-aligned and padded with spaces to the type's
                            // maximum length, "ab" with length 5 giving "ab   ". Reading
                            // MaxLength.Value throws InvalidOperationException when the type has
                            // no maximum length.
                            return (dataValue as IDataValue<string>).Value.PadRight(stringType.MaxLength.Value, ' ');
                        default:
                            break;
                    }
                    break;
                case AnswerStatus.SpecialAnswer:
                    // A special answer contributes its name with no padding, so keys that hold
                    // special answers do not keep the fixed widths above.
                    return (dataValue as ICoreDataValue).SpecialAnswer;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives the same key text as the (IFieldData, IDataField) overload, but reads both the
        /// value and the type metadata from the one field.
        /// </summary>
        internal static string GetKeyValue(IDataField dataField) {
            IDataValue value = dataField.Value;
            IStringType stringType = null;
            IRealType realType;
            switch (value.AnswerStatus) {
                case AnswerStatus.Response:
                    switch (value.DataType) {
                        case DataType.Date:
                            IDataValue<DateTime> dateValue = value as IDataValue<DateTime>;
                            return string.Format(@"{0}{1}{2}", dateValue.Value.Year, Convert.ToString(dateValue.Value.Month).PadLeft(2, '0'), Convert.ToString(dateValue.Value.Day).PadLeft(2, '0'));
                        case DataType.Time: {
                                IDataValue<DateTime> timeValue = value as IDataValue<DateTime>;
                                return string.Format(@"{0}:{1}:{2}.{3}", Convert.ToString(timeValue.Value.Hour).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Minute).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Second).PadLeft(2, '0'), Convert.ToString(timeValue.Value.Millisecond).PadLeft(3, '0'));
                            }
                        case DataType.Real:
                            realType = GetBaseType(dataField.Definition) as IRealType;
                            IDataValue<decimal> realValue = value as IDataValue<decimal>;
                            if (realType.Decimals != null) {
                                if (realType.Decimals.Value > 0) {
                                    string decimals = string.Empty;
                                    return string.Format(@"{0}.{1}", Convert.ToString(realValue.Value).PadLeft(realType.MaxLength.Value - realType.Decimals.Value - 1, ' '), decimals.PadRight(realType.Decimals.Value, ' '));
                                }
                            }
                            return Convert.ToString(realValue.Value).PadLeft(MAX_NUMBER_SIZE, ' ');                            
                        case DataType.Integer:
                            IIntegerType integerType= GetBaseType(dataField.Definition) as IIntegerType;
                            return Convert.ToString((value as IDataValue<decimal>).Value).PadLeft(integerType.GetMaxLength(), ' ');
                        case DataType.Enumeration:
                            return Convert.ToString((value as IDataValue<int>).Value).PadLeft(MAX_NUMBER_SIZE, ' ');
                        case DataType.Set:                            
                            IDataValue<int[]> setValue = value as IDataValue<int[]>;
                            string[] data = new string[setValue.Value.Length];
                            for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); i++) {
                                data[i] = setValue.Value[i].ToString().PadLeft(3, ' ');
                            }
                            return string.Join("-", data).PadLeft(255, ' ');
                        case DataType.Classification:
                            return (value as IDataValue<string>).Value;
                        case DataType.String:
                            stringType = GetBaseType(dataField.Definition) as IStringType;
                            return (value as IDataValue<string>).Value.PadRight(stringType.MaxLength.Value, ' ');
                        default:
                            break;
                    }
                    break;
                case AnswerStatus.SpecialAnswer:
                    return (value as ICoreDataValue).SpecialAnswer;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Right-aligns a form ID to 18 characters, so 123 becomes 15 spaces followed by "123" and
        /// IDs compare in numeric order as strings.
        /// </summary>
        internal static string GetKeyValue(long formID) {
            return Convert.ToString(formID).PadLeft(MAX_NUMBER_SIZE, ' ');
        }


        /// <summary>
        /// Maps a storage column kind to the DbType used for its parameter or column. Kinds not
        /// listed fall back to String. This table is kept apart from the
        /// GetSystemType(ColumnTypeEnum) table, so a kind added to one is not added to the other.
        /// </summary>
        internal static DbType GetDbType(ColumnTypeEnum columnType) {

            switch (columnType) {
                case (ColumnTypeEnum)2:
                case (ColumnTypeEnum)6:
                case (ColumnTypeEnum)7:
                case (ColumnTypeEnum)9:
                case ColumnTypeEnum.ColumnType_SpecialValue:
                case (ColumnTypeEnum)14:
                case (ColumnTypeEnum)17:
                case (ColumnTypeEnum)18:
                case (ColumnTypeEnum)20:
                case (ColumnTypeEnum)21:
                case (ColumnTypeEnum)22:
                case (ColumnTypeEnum)29:
                case (ColumnTypeEnum)34:
                case (ColumnTypeEnum)37:
                case (ColumnTypeEnum)38:
                case (ColumnTypeEnum)44:
                case (ColumnTypeEnum)45:
                case (ColumnTypeEnum)52:
                case (ColumnTypeEnum)54:
                    // Every column kind in this group is stored as text.
                    return DbType.String;
                case ColumnTypeEnum.ColumnType_Date:
                case ColumnTypeEnum.ColumnType_Time:
                case ColumnTypeEnum.ColumnType_TimeZone:
                case (ColumnTypeEnum)53:
                    return DbType.DateTime;
                case ColumnTypeEnum.DataStream:
                case ColumnTypeEnum.ColumnType_DataStream2:
                case ColumnTypeEnum.ColumnType_KeyStream:
                    // Data and key streams hold the compressed record bytes written by the stream
                    // helpers above.
                    return DbType.Binary;
                case (ColumnTypeEnum)8:
                case (ColumnTypeEnum)10:
                case (ColumnTypeEnum)15:
                case (ColumnTypeEnum)23:
                case (ColumnTypeEnum)24:
                case (ColumnTypeEnum)25:
                case (ColumnTypeEnum)26:
                case (ColumnTypeEnum)27:
                case (ColumnTypeEnum)28:
                case (ColumnTypeEnum)35:
                case (ColumnTypeEnum)36:
                case (ColumnTypeEnum)43:
                case (ColumnTypeEnum)46:
                case (ColumnTypeEnum)47:
                case (ColumnTypeEnum)48:
                case (ColumnTypeEnum)49:
                    return DbType.Int32;
                case (ColumnTypeEnum)1:
                case (ColumnTypeEnum)3:
                case (ColumnTypeEnum)16:
                case (ColumnTypeEnum)30:
                    // These kinds map to 64-bit integers, all other numeric kinds above to 32-bit
                    // ones.
                    return DbType.Int64;
                case ColumnTypeEnum.ColumnType_SerialNr:                    
                    return DbType.Double;
                // Any kind without a case here, including value columns, is treated as text; value
                // columns get their real type through GetDbType(Column, IDataRecord).
                default:
                    return DbType.String;

            }
        }

        /// <summary>
        /// Maps a storage column kind to the .NET type for a DataColumn. Unlisted kinds, including
        /// ColumnType_Value, become string.
        /// </summary>
        internal static Type GetSystemType(ColumnTypeEnum columnType) {

            switch (columnType) {
                case (ColumnTypeEnum)2:
                case (ColumnTypeEnum)6:
                case (ColumnTypeEnum)9:
                case ColumnTypeEnum.ColumnType_SpecialValue:
                case (ColumnTypeEnum)14:
                case (ColumnTypeEnum)17:
                case (ColumnTypeEnum)18:
                case (ColumnTypeEnum)20:
                case (ColumnTypeEnum)21:
                case (ColumnTypeEnum)22:
                case (ColumnTypeEnum)29:
                case (ColumnTypeEnum)34:
                case (ColumnTypeEnum)37:
                case (ColumnTypeEnum)38:
                case (ColumnTypeEnum)44:
                case (ColumnTypeEnum)52:
                    return typeof(string);
                case ColumnTypeEnum.ColumnType_Date:
                case ColumnTypeEnum.ColumnType_Time:
                case ColumnTypeEnum.ColumnType_TimeZone:
                    return typeof(System.DateTime);
                case ColumnTypeEnum.DataStream:
                case ColumnTypeEnum.ColumnType_DataStream2:
                case ColumnTypeEnum.ColumnType_KeyStream:
                    return typeof(byte[]);
                case (ColumnTypeEnum)7:
                case (ColumnTypeEnum)8:
                case (ColumnTypeEnum)10:
                case (ColumnTypeEnum)15:
                case (ColumnTypeEnum)23:
                case (ColumnTypeEnum)24:
                case (ColumnTypeEnum)25:
                case (ColumnTypeEnum)26:
                case (ColumnTypeEnum)27:
                case (ColumnTypeEnum)28:
                case (ColumnTypeEnum)35:
                case (ColumnTypeEnum)36:
                case (ColumnTypeEnum)43:
                    return typeof(int);
                case (ColumnTypeEnum)1:
                case (ColumnTypeEnum)3:
                case (ColumnTypeEnum)16:
                    return typeof(long);
                case ColumnTypeEnum.ColumnType_SerialNr:
                    return typeof(double);
                default:
                    return typeof(string);

            }
        }
        /// <summary>
        /// Value columns take their type from the record field named by FieldName, through the
        /// field's DbType. Other columns use the fixed table for their kind. A FieldName the record
        /// cannot resolve gives null, and GetDbType(IDataField) then dereferences it.
        /// </summary>
        internal static Type GetSystemType(Column column, IDataRecord dataRecord) {
            if (column.ColumnType == ColumnTypeEnum.ColumnType_Value) {
                IDataField field = dataRecord.GetField(column.FieldName) as IDataField;
                return GetSystemType(GetDbType(field));
            }
            else {
                return GetSystemType(column.ColumnType);
            }
        }

        /// <summary>
        /// Creates an empty value object for a field data type; a data type with no case gives
        /// null.
        /// </summary>
        internal static DataValue CreateValue(DataType datatype) {
            switch (datatype) {
                case DataType.Classification:
                    return new ClassificationValue();
                case DataType.Date:
                    return new DateValue();
                case DataType.Enumeration:
                    return new EnumerationValue();
                case DataType.Integer:
                    return new IntegerValue();
                case DataType.Real:
                    return new RealValue();
                case DataType.Set:
                    return new SetValue();
                case DataType.String:
                    return new StringValue();
                case DataType.Time:
                    return new TimeValue();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates an empty value object for a database type. Boolean and the integer types other
        /// than Int16 become IntegerValue; decimal, floating, currency and VarNumeric become
        /// RealValue; Date and DateTime become DateValue; Time becomes TimeValue; the string types
        /// and Guid become StringValue. Byte, Object, Binary, Int16 and any other type give null.
        /// </summary>
        internal static DataValue CreateValue(DbType dbType) {
            if (dbType.Equals(System.Data.DbType.Boolean)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.Byte)) {
                return null;
            }
            if (dbType.Equals(System.Data.DbType.StringFixedLength)) {
                return new StringValue();
            }
            if (dbType.Equals(System.Data.DbType.DateTime)) {
                return new DateValue();
            }
            if (dbType.Equals(System.Data.DbType.Decimal)) {
                return new RealValue();
            }
            if (dbType.Equals(System.Data.DbType.Double)) {
                return new RealValue();
            }
            if (dbType.Equals(System.Data.DbType.Int32)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.Int64)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.SByte)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.Single)) {
                return new RealValue();
            }
            if (dbType.Equals(System.Data.DbType.String)) {
                return new StringValue();
            }
            if (dbType.Equals(System.Data.DbType.Object)) {
                return null;
            }
            if (dbType.Equals(System.Data.DbType.UInt16)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.UInt32)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.UInt64)) {
                return new IntegerValue();
            }
            if (dbType.Equals(System.Data.DbType.AnsiString)) {
                return new StringValue();
            }
            if (dbType.Equals(System.Data.DbType.AnsiStringFixedLength)) {
                return new StringValue();
            }
            if (dbType.Equals(System.Data.DbType.Binary)) {
                return null;
            }
            if (dbType.Equals(System.Data.DbType.Currency)) {
                return new RealValue();
            }
            if (dbType.Equals(System.Data.DbType.Date)) {
                return new DateValue();
            }
            if (dbType.Equals(System.Data.DbType.Guid)) {
                return new StringValue();
            }
            if (dbType.Equals(System.Data.DbType.Time)) {
                return new TimeValue();
            }
            if (dbType.Equals(System.Data.DbType.VarNumeric)) {
                return new RealValue();
            }
            return null;
        }

        /// <summary>
        /// Chooses a value object from the runtime type of a sample value, along the same lines as
        /// the DbType overload. A null argument matches none of the type tests and gives null, as
        /// do byte and any type not listed.
        /// </summary>
        internal static DataValue CreateValue(object o) {
            if (o is bool) {
                return new IntegerValue();
            }
            if (o is byte) {
                return null;
            }
            if (o is string) {
                return new StringValue();
            }
            if (o is DateTime) {
                return new DateValue();
            }
            if (o is decimal) {
                return new RealValue();
            }
            if (o is double) {
                return new RealValue();
            }
            if (o is short) {
                return new IntegerValue();
            }
            if (o is int) {
                return new IntegerValue();
            }
            if (o is long) {
                return new IntegerValue();
            }
            if (o is sbyte) {
                return new IntegerValue();
            }
            if (o is float) {
                return new RealValue();
            }
            if (o is ushort) {
                return new IntegerValue();
            }
            if (o is uint) {
                return new IntegerValue();
            }
            if (o is ulong) {
                return new IntegerValue();
            }
            if (o is Guid) {
                return new StringValue();
            }
            return null;
        }

        /// <summary>
        /// Returns the .NET type for a DbType by looking up the type's name with Type.GetType; any
        /// DbType not listed gives System.Object.
        /// </summary>
        internal static Type GetSystemType(DbType dbType) {
            if (dbType.Equals(System.Data.DbType.Boolean)) {
                return Type.GetType("System.Boolean"); ;
            }
            if (dbType.Equals(System.Data.DbType.Byte)) {
                return Type.GetType("System.Byte"); ;
            }
            if (dbType.Equals(System.Data.DbType.StringFixedLength)) {
                return Type.GetType("System.String"); ;
            }
            if (dbType.Equals(System.Data.DbType.DateTime)) {
                return Type.GetType("System.DateTime"); ;
            }
            if (dbType.Equals(System.Data.DbType.Decimal)) {
                return Type.GetType("System.Decimal"); ;
            }
            if (dbType.Equals(System.Data.DbType.Double)) {
                return Type.GetType("System.Double"); ;
            }
            if (dbType.Equals(System.Data.DbType.Int16)) {
                return Type.GetType("System.Int16"); ;
            }
            if (dbType.Equals(System.Data.DbType.Int32)) {
                return Type.GetType("System.Int32"); ;
            }
            if (dbType.Equals(System.Data.DbType.Int64)) {
                return Type.GetType("System.Int64"); ;
            }
            if (dbType.Equals(System.Data.DbType.SByte)) {
                return Type.GetType("System.SByte"); ;
            }
            if (dbType.Equals(System.Data.DbType.Single)) {
                return Type.GetType("System.Single"); ;
            }
            if (dbType.Equals(System.Data.DbType.String)) {
                return Type.GetType("System.String"); ;
            }
            if (dbType.Equals(System.Data.DbType.Object)) {
                return Type.GetType("System.TimeSpan"); ;
            }
            if (dbType.Equals(System.Data.DbType.UInt16)) {
                return Type.GetType("System.UInt16"); ;
            }
            if (dbType.Equals(System.Data.DbType.UInt32)) {
                return Type.GetType("System.UInt32"); ;
            }
            if (dbType.Equals(System.Data.DbType.UInt64)) {
                return Type.GetType("System.UInt64"); ;
            }
            if (dbType.Equals(System.Data.DbType.AnsiString)) {
                return Type.GetType("System.String"); ;
            }
            if (dbType.Equals(System.Data.DbType.AnsiStringFixedLength)) {
                return Type.GetType("System.String"); ;
            }
            if (dbType.Equals(System.Data.DbType.Binary)) {
                return Type.GetType("System.Object"); ;
            }
            if (dbType.Equals(System.Data.DbType.Currency)) {
                return Type.GetType("System.Decimal"); ;
            }
            if (dbType.Equals(System.Data.DbType.Date)) {
                return Type.GetType("System.DateTime"); ;
            }
            if (dbType.Equals(System.Data.DbType.Guid)) {
                return Type.GetType("System.Object"); ;
            }
            if (dbType.Equals(System.Data.DbType.Time)) {
                return Type.GetType("System.TimeSpan"); ;
            }
            if (dbType.Equals(System.Data.DbType.VarNumeric)) {
                return Type.GetType("System.UInt64"); ;
            }

            return Type.GetType("System.Object");
        }

        /// <summary>
        /// Value columns resolve their field through the record. FirstFieldInstanceName is
        /// preferred when set, otherwise FieldName is used. All other columns use the fixed table
        /// for their column kind.
        /// </summary>
        internal static DbType GetDbType(Column column, IDataRecord dataRecord) {
            IDataField field = null;
            if (column.ColumnType == ColumnTypeEnum.ColumnType_Value) {
                if (string.IsNullOrEmpty(column.FirstFieldInstanceName)) {
                    field = dataRecord.GetField(column.FieldName) as IDataField;
                }
                else {
                    field = dataRecord.GetField(column.FirstFieldInstanceName) as IDataField;
                }

                return GetDbType(field);
            }
            else {
                return GetDbType(column.ColumnType);
            }
        }

        /// <summary>
        /// With either argument null the type defaults to String; otherwise the type comes from the
        /// record field of the same name.
        /// </summary>
        internal static DbType GetDbType(IFieldData fieldData, IDataRecord dataRecord) {
            if (fieldData != null && dataRecord != null) {
                IDataField field = dataRecord.GetField(fieldData.Name) as IDataField;
                return DataRecordHelper.GetDbType(field);
            }
            return DbType.String;
        }

        /// <summary>
        /// Gives the SQL literal that stands in for a missing value of the given type. DateTime
        /// uses the command builder's current-date expression, while Int32 and Double use a bare
        /// -1. Every other DbType, including the Decimal that numeric fields get from
        /// GetDbType(IDataField), is decided by the function type instead.
        /// </summary>
        internal static string GetDefaultValueString(DbType dbType, CommandBuilderBase commandBuilder, FunctionTypeEnum functionType, bool codeName = false) {
            switch (dbType) {
                case DbType.DateTime:
                    return commandBuilder.SysdateString;
                case DbType.Int32:
                    return "-1";
                case DbType.Double:
                    return "-1";
                default:
                    // Status columns get a delimited "-1", code-name columns get a delimited "*"
                    // only when code names are on and a bare -1 otherwise, and all remaining
                    // functions get a delimited "*".
                    switch (functionType) {
                        case FunctionTypeEnum.Status:
                            return commandBuilder.GetDelimitedString("-1");
                        case FunctionTypeEnum.CodeName:
                            if (codeName)
                                return commandBuilder.GetDelimitedString("*");
                            else
                                return "-1";
                        default:
                            return commandBuilder.GetDelimitedString("*");
                    }
            }
        }



        /// <summary>
        /// Maps a field's data type to a DbType. Integers, reals and enumeration codes all become
        /// Decimal; enumerations become String when code names are wanted; dates and times become
        /// DateTime; everything else becomes String.
        /// </summary>
        internal static DbType GetDbType(IDataField dataField, bool codeName = false) {
            switch (dataField.Value.DataType) {
                case DataType.Date:
                    return DbType.DateTime;
                case DataType.Time:
                    return DbType.DateTime;
                case DataType.Enumeration:
                    if (codeName) {
                        return DbType.String;
                    }
                    else {
                        return DbType.Decimal;
                    }
                case DataType.Integer:
                    return DbType.Decimal;
                case DataType.Real:
                    return DbType.Decimal;
                case DataType.Set:
                    return DbType.String;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// Picks the DataColumn type for a Blaise type structure. Integers and reals use decimal,
        /// while enumerations use int, or string when code names are wanted.
        /// </summary>
        internal static Type GetColumnDataType(IBaseTypeName blaiseType, bool codeName = false) {
            switch (blaiseType.TypeStructure) {
                case TypeStructure.Date:
                    return typeof(System.DateTime);
                case TypeStructure.Time:
                    return typeof(System.DateTime);
                case TypeStructure.Integer:
                    return typeof(decimal);
                case TypeStructure.Real:
                    return typeof(decimal);
                case TypeStructure.Enumeration:
                    if (codeName)
                        return typeof(string);
                    else
                        return typeof(int);
                case TypeStructure.Set:
                    return typeof(string);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Returns the plain value of the field data, using its name to find the type metadata;
        /// null input gives null.
        /// </summary>
        internal static object GetValue(IFieldData fieldData, IDataRecord dataRecord) {
            if (fieldData != null) {
                return GetValue(fieldData.Value, fieldData.Name, dataRecord);
            }
            return null;
        }

        /// <summary>
        /// Same as GetValue(IFieldData, IDataRecord), for property data.
        /// </summary>
        internal static object GetPropertyValue(IPropertyData propertyData, IDataRecord dataRecord) {
            if (propertyData != null) {
                return GetValue(propertyData.Value, propertyData.Name, dataRecord);
            }
            return null;
        }

        /// <summary>
        /// Looks the field up by name and returns its plain value without code names; an unknown
        /// name gives null.
        /// </summary>
        internal static object GetValue(string fieldName, IDataRecord dataRecord) {
            IDataField field = dataRecord.GetField(fieldName) as IDataField;
            if (field != null) {
                return GetValue(field);
            }
            return null;
        }

        /// <summary>
        /// Turns a field's value into a plain object for a DataRow cell. Only Response values
        /// produce data; a null field, a null value or any other status gives null. Dates come back
        /// as DateTime, integers and reals as decimal, enumerations as int or category name, sets
        /// as '-' joined text, and strings as text.
        /// </summary>
        internal static object GetValue(IDataField dataField, bool codeName = false, bool trimKey = false) {
            if (dataField != null) {
                IDataValue value = dataField.Value;
                if (value != null && value.AnswerStatus == AnswerStatus.Response) {
                    switch (value.DataType) {
                        case DataType.Date:
                            return (value as IDataValue<DateTime>).Value;
                        case DataType.Time:
                            // Time values have 1752 years added before they are returned; the
                            // other GetValue overloads apply the same shift, so all of them give
                            // the same DateTime for a given time.
                            DateTime dt = (value as IDataValue<DateTime>).Value;
                            dt = dt.AddYears(1752);
                            return dt;
                        case DataType.Integer:
                            return (value as IDataValue<decimal>).Value;
                        case DataType.Enumeration:
                            IDataValue<int> enumerationValue = value as IDataValue<int>;
                            // Any failure while resolving the category name, such as a type that
                            // cannot be found, is swallowed and the numeric code is returned
                            // instead.
                            if (codeName) {
                                try {
                                    return GetEnumValue(GetBaseType(dataField.Definition) as IEnumerationType, enumerationValue);
                                }
                                catch {
                                    return enumerationValue.Value;
                                }
                            }
                            return enumerationValue.Value;
                        case DataType.Real:
                            return (value as IDataValue<decimal>).Value;
                        case DataType.Set:
                            IDataValue<int[]> setValue = value as IDataValue<int[]>;
                            string[] data = new string[setValue.Value.Length];
                            for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); i++) {
                                data[i] = setValue.Value[i].ToString();
                            }
                            return string.Join("-", data);
                        case DataType.Classification:
                            return (value as IDataValue<string>).Value;
                        case DataType.String:
                            string textValue = (value as IDataValue<string>).Value;
                            // trimKey removes trailing whitespace, such as the right padding
                            // GetKeyValue adds to strings; leading spaces are kept.
                            if (trimKey) {
                                textValue = textValue.TrimEnd();
                            }
                            return textValue;
                        default:
                            break;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Turns an enumeration code into its category name when the type is known and the code is
        /// found among its categories; otherwise returns the code as text, so code 3 with no
        /// matching category gives "3".
        /// </summary>
        internal static string GetEnumValue(IEnumerationType enumType, IDataValue<int> enumValue) {
            if (enumType != null) {
                int codeIndex = enumType.Categories.IndexOf(enumValue.Value);
                if (codeIndex >= 0) {
                    return enumType.Categories[codeIndex].Name;
                }
                else {
                    return enumValue.Value.ToString();
                }
            }
            else {
                return enumValue.Value.ToString();
            }
        }

        /// <summary>
        /// Finds the code of the category whose name matches case-insensitively, so "yes" matches
        /// "Yes". The loop does not stop at the first hit, so with duplicate names the last match
        /// wins. No match or a null type gives -1, which the SetValue overloads treat as "leave the
        /// value unchanged".
        /// </summary>
        internal static int GetEnumCode(IEnumerationType enumType, string name) {
            int code = -1;
            if (enumType != null) {
                foreach (ICategory cat in enumType.Categories) {
                    if (StringComparer.OrdinalIgnoreCase.Equals(cat.Name, name)) {
                        code = cat.Code;
                    }
                }
            }
            return code;
        }

        /// <summary>
        /// Works like GetValue(IDataField), but takes the value separately and finds the field by
        /// name only when a code name is needed.
        /// </summary>
        internal static object GetValue(IDataValue value, string fieldName, IDataRecord dataRecord, bool codeNames = false) {
            if (value != null && value.AnswerStatus == AnswerStatus.Response) {
                switch (value.DataType) {
                    case DataType.Date:
                        return (value as IDataValue<DateTime>).Value;
                    case DataType.Time:
                        DateTime dt = (value as IDataValue<DateTime>).Value;
                        dt = dt.AddYears(1752);
                        return dt;
                    case DataType.Integer:
                        return (value as IDataValue<decimal>).Value;
                    case DataType.Enumeration:
                        IDataValue<int> enumerationValue = value as IDataValue<int>;

                        // Without a record, or with code names off, the numeric code is returned;
                        // a field name the record cannot resolve also falls back to the code.
                        if (codeNames && dataRecord != null) {
                            try {
                                IDataField dataField = dataRecord.GetField(fieldName) as IDataField;
                                if (dataField != null) {
                                    return GetEnumValue(GetBaseType(dataField.Definition) as IEnumerationType, enumerationValue);
                                }
                                return enumerationValue.Value;
                            }
                            catch {
                                return enumerationValue.Value;
                            }
                        }
                        return enumerationValue.Value;
                    case DataType.Real:
                        return (value as IDataValue<decimal>).Value;
                    case DataType.Set:
                        IDataValue<int[]> setValue = value as IDataValue<int[]>;
                        string[] data = new string[setValue.Value.Length];
                        for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); i++) {
                            data[i] = setValue.Value[i].ToString();
                        }
                        return string.Join("-", data);
                    case DataType.Classification:
                        return (value as IDataValue<string>).Value;
                    case DataType.String:
                        return (value as IDataValue<string>).Value;
                    default:
                        break;
                }
            }
            return null;
        }
        /// <summary>
        /// Works like GetValue(IDataField) for a field property value, with the property's
        /// definition supplying the enumeration type.
        /// </summary>
        internal static object GetValue(IFieldProperty property, IDataValue value, bool codeNames = false) {
            if (value != null && value.AnswerStatus == AnswerStatus.Response) {
                switch (value.DataType) {
                    case DataType.Date:
                        return (value as IDataValue<DateTime>).Value;
                    case DataType.Time:
                        DateTime dt = (value as IDataValue<DateTime>).Value;
                        dt = dt.AddYears(1752);
                        return dt;
                    case DataType.Integer:
                        return (value as IDataValue<decimal>).Value;
                    case DataType.Enumeration:
                        IDataValue<int> enumerationValue = value as IDataValue<int>;

                        if (codeNames && property != null) {
                            try {
                                if (property != null) {
                                    return GetEnumValue(GetBaseType(property.Definition) as IEnumerationType, enumerationValue);
                                }
                                return enumerationValue.Value;
                            }
                            catch {
                                return enumerationValue.Value;
                            }
                        }
                        return enumerationValue.Value;
                    case DataType.Real:
                        return (value as IDataValue<decimal>).Value;
                    case DataType.Set:
                        IDataValue<int[]> setValue = value as IDataValue<int[]>;
                        string[] data = new string[setValue.Value.Length];
                        for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); i++) {
                            data[i] = setValue.Value[i].ToString();
                        }
                        return string.Join("-", data);
                    case DataType.Classification:
                        return (value as IDataValue<string>).Value;
                    case DataType.String:
                        return (value as IDataValue<string>).Value;
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the field up by name and returns its enumeration category name, or null when the
        /// field is unknown.
        /// </summary>
        internal static string GetCodeName(string fieldName, IDataRecord dataRecord) {
            IDataField field = dataRecord.GetField(fieldName) as IDataField;
            if (field != null) {
                return GetCodeName(field.Value, field.FullName, dataRecord);
            }
            return null;
        }

        /// <summary>
        /// Returns the category name for an enumeration value, or the code as text when it has no
        /// category. The result is null when the field cannot be found or any step throws, for
        /// example when the value is not integer-valued.
        /// </summary>
        internal static string GetCodeName(IDataValue value, string fieldName, IDataRecord dataRecord) {
            string codeName = null;
            IDataValue<int> enumerationValue = value as IDataValue<int>;
            try {
                IDataField dataField = dataRecord.GetField(fieldName) as IDataField;
                if (dataField != null) {
                    codeName = GetEnumValue(GetBaseType(dataField.Definition) as IEnumerationType, enumerationValue);
                }
            }
            catch {
            }
            return codeName;
        }

        /// <summary>
        /// Returns the field's answer status as text, always with code names on, or null when the
        /// field is unknown.
        /// </summary>
        internal static object GetStatus(string fieldName, IDataRecord dataRecord) {
            IDataField field = dataRecord.GetField(fieldName) as IDataField;
            if (field != null) {
                return GetStatus(field.Value, field.FullName, dataRecord, true);
            }
            return null;
        }

        /// <summary>
        /// A special answer is reported by its own name. Other statuses give the status enum name,
        /// such as "Response" or "Empty", when codeNames is set, or its integer value otherwise.
        /// SetFieldData later ignores the names "Response" and "Empty" when it reads a
        /// special-value column back.
        /// </summary>
        internal static object GetStatus(IDataValue value, string fieldName, IDataRecord dataRecord, bool codeNames) {
            if (value != null) {
                if (value.AnswerStatus == AnswerStatus.SpecialAnswer) {
                    return (value as ICoreDataValue).SpecialAnswer;
                }
                if (codeNames) {
                    return value.AnswerStatus.ToString();
                }
                else {
                    return Convert.ToInt32(value.AnswerStatus);
                }
            }
            return null;
        }

        /// <summary>
        /// Converts an arbitrary object to the field's data type and stores it in the field's
        /// value. A null object leaves the field untouched.
        /// </summary>
        internal static void SetValue(IFieldData fieldData, object value) {
            try {
                if (value != null) {
                    switch (fieldData.Value.DataType) {
                        case DataType.Date:
                            (fieldData.Value as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;
                        case DataType.Time:
                            // A TimeSpan is added to the default DateTime, the first day of year
                            // 1, so 10:30 becomes 0001-01-01 10:30 before it is stored.
                            if (value != null && value.GetType() == typeof(TimeSpan)) {
                                DateTime baseDateTime = new DateTime();
                                baseDateTime = baseDateTime.Add((TimeSpan)value);
                                value = baseDateTime;
                            }
                            (fieldData.Value as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;
                        // Integer fields round half away from zero, so 2.5 gives 3 and -2.5 gives
                        // -3.
                        case DataType.Integer:
                            (fieldData.Value as IDataValue<decimal>).Value = Math.Round(Convert.ToDecimal(value), MidpointRounding.AwayFromZero);
                            break;
                        case DataType.Enumeration:
                            // A numeric string is stored as a code, and any other string is looked
                            // up as a category name. An unknown name leaves the value as it was.
                            // Non-string input goes through Convert.ToInt32, which rounds halves
                            // to even, so 2.5 gives 2.
                            if (value is string) {
                                int code;
                                if (int.TryParse(value as string, out code)) {
                                    (fieldData.Value as IDataValue<int>).Value = code;
                                }
                                else {
                                    int val = GetEnumCode(GetBaseType((fieldData as IDataField).Definition) as IEnumerationType, value as string);
                                    if (val >= 0) {
                                        (fieldData.Value as IDataValue<int>).Value = val;
                                    }
                                }
                            }
                            else {
                                (fieldData.Value as IDataValue<int>).Value = Convert.ToInt32(value);
                            }
                            break;
                        case DataType.Real:
                            decimal decValue = (Convert.ToDecimal(value) / 1.0000000000000000000000000000m);
                            // A whole-number real is rounded to zero decimal places, which drops
                            // trailing zero digits: 5.00 is stored as 5, while 5.25 is stored
                            // unchanged.
                            if (decValue % 1 == 0) {
                                (fieldData.Value as IDataValue<decimal>).Value = Math.Round(decValue, MidpointRounding.AwayFromZero);
                            }
                            else {
                                (fieldData.Value as IDataValue<decimal>).Value = decValue;
                            }
                            break;
                        case DataType.Set:
                            if (value is string) {
                                // Any of '-', ';' or ',' separates members, so "1-3;5" gives {1,
                                // 3, 5}. An empty member, as in "1--3", makes int.Parse throw.
                                int[] setValue = (value as string).Split(new char[] { '-', ';', ',' }).Select(x => int.Parse(x)).ToArray();
                                (fieldData.Value as IDataValue<int[]>).Value = setValue;
                            }
                            else if (value is object[]) {
                                // Each array element is cast to string before parsing; a
                                // non-string element gives null, and int.Parse then throws. Any
                                // other input must already be an int[] or the cast throws.
                                int[] setValue = (value as object[]).Select(x => int.Parse(x as string)).ToArray();
                                (fieldData.Value as IDataValue<int[]>).Value = setValue;
                            }
                            else {
                                (fieldData.Value as IDataValue<int[]>).Value = (int[])value;
                            }
                            break;
                        case DataType.Classification:
                            (fieldData.Value as IDataValue<string>).Value = Convert.ToString(value);
                            break;
                        case DataType.String:
                            // A DateTime written into a string field uses a fixed format down to
                            // milliseconds, such as "2021-03-05 14:07:09.250", so the text does
                            // not depend on the culture.
                            if (value is DateTime) {
                                (fieldData.Value as IDataValue<string>).Value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                            }
                            else {
                                (fieldData.Value as IDataValue<string>).Value = Convert.ToString(value);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e) {
                // Every conversion failure is rethrown with the field name in the text; only the
                // inner message is kept.
                throw new Exception("Error during assigning field value. Cannot set value for field " + fieldData.Name + ". InnerException: " + e.Message);
            }
        }

        /// <summary>
        /// Converts an object into a property's value like SetValue(IFieldData, object). Here times
        /// must already convert to DateTime, reals are stored without the division step, and a
        /// DateTime written to a string property uses Convert.ToString's culture format.
        /// </summary>
        internal static void SetValue(IFieldProperty property, IDataValue dataValue, object value) {
            try {
                if (value != null) {
                    switch (dataValue.DataType) {
                        case DataType.Date:
                            (dataValue as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;
                        case DataType.Time:
                            (dataValue as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;
                        case DataType.Integer:
                            (dataValue as IDataValue<decimal>).Value = Math.Round(Convert.ToDecimal(value), MidpointRounding.AwayFromZero);
                            break;
                        case DataType.Enumeration:
                            if (value is string) {
                                int code;
                                if (int.TryParse(value as string, out code)) {
                                    (dataValue as IDataValue<int>).Value = code;
                                }
                                else {
                                    int val = GetEnumCode(GetBaseType(property.Definition) as IEnumerationType, value as string);
                                    if (val >= 0) {
                                        (dataValue as IDataValue<int>).Value = val;
                                    }
                                }
                            }
                            else {
                                (dataValue as IDataValue<int>).Value = Convert.ToInt32(value);
                            }
                            break;
                        case DataType.Real:
                            decimal decValue = Convert.ToDecimal(value);
                            if (decValue % 1 == 0) {
                                (dataValue as IDataValue<decimal>).Value = Math.Round(decValue, MidpointRounding.AwayFromZero);
                            }
                            else {
                                (dataValue as IDataValue<decimal>).Value = decValue;
                            }
                            break;
                        case DataType.Set:
                            if (value is string) {
                                int[] setValue = (value as string).Split(new char[] { '-', ';', ',' }).Select(x => int.Parse(x)).ToArray();
                                (dataValue as IDataValue<int[]>).Value = setValue;
                            }
                            else if (value is object[]) {
                                int[] setValue = (value as object[]).Select(x => int.Parse(x as string)).ToArray();
                                (dataValue as IDataValue<int[]>).Value = setValue;
                            }
                            else {
                                (dataValue as IDataValue<int[]>).Value = (int[])value;
                            }
                            break;
                        case DataType.Classification:
                            (dataValue as IDataValue<string>).Value = Convert.ToString(value);
                            break;
                        case DataType.String:
                            (dataValue as IDataValue<string>).Value = Convert.ToString(value);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e) {
                throw new Exception("Error during assigning value. Cannot set value for property " + property.Name + ". InnerException: " + e.Message);
            }
        }

        /// <summary>
        /// Copies a Response value from field data into the record field with the same name. Values
        /// with any other status, or a null value, leave the record field as it was.
        /// </summary>
        internal static void SetValue(IFieldData fieldData, IDataRecord dataRecord) {
            IDataField field = dataRecord.GetField(fieldData.Name) as IDataField;
            if (field != null) {
                if (fieldData.Value != null && fieldData.Value.AnswerStatus == AnswerStatus.Response) {
                    switch (fieldData.Value.DataType) {
                        case DataType.Date:
                            (field.Value as IDataValue<DateTime>).Value = (fieldData.Value as IDataValue<DateTime>).Value;
                            break;
                        // The copied time value also has 1752 years added on the way in.
                        case DataType.Time:
                            DateTime dt = (fieldData.Value as IDataValue<DateTime>).Value;
                            dt = dt.AddYears(1752);
                            (field.Value as IDataValue<DateTime>).Value = dt;
                            break;
                        case DataType.Integer:
                            (field.Value as IDataValue<decimal>).Value = (fieldData.Value as IDataValue<decimal>).Value;
                            break;
                        case DataType.Enumeration:
                            (field.Value as IDataValue<int>).Value = (fieldData.Value as IDataValue<int>).Value;
                            break;
                        case DataType.Real:
                            (field.Value as IDataValue<decimal>).Value = (fieldData.Value as IDataValue<decimal>).Value;
                            break;
                        case DataType.Set:
                            (field.Value as IDataValue<int[]>).Value = (fieldData.Value as IDataValue<int[]>).Value;
                            break;
                        case DataType.Classification:
                            (field.Value as IDataValue<string>).Value = (fieldData.Value as IDataValue<string>).Value;
                            break;
                        case DataType.String:
                            (field.Value as IDataValue<string>).Value = (fieldData.Value as IDataValue<string>).Value;
                            break;
                        default:
                            break;
                    }
                }
            }
            else {
                // A name the record cannot resolve is an error here, unlike the readers, which
                // return null.
                throw new Exception("Error during assigning field value. Cannot find field " + fieldData.Name);
            }
        }

        /// <summary>
        /// Loads a record from a DataRow. A non-null DataStream cell restores the whole record from
        /// its compressed bytes; otherwise each column is assigned to its field. Null record or row
        /// does nothing.
        /// </summary>
        internal static void SetRecordData(IDataRecord record, DataRow row, Action<Exception, ErrorFieldInfo> handleFieldAssignmentException = null) {
            if (record != null && row != null) {
                // The column test comes first because the DataRow indexer throws for a missing
                // column name, so tables without a DataStream column never reach that indexer.
                if (row.Table.Columns["DataStream"] == null || row["DataStream"] == DBNull.Value) {
                    SetFieldData(record, row, handleFieldAssignmentException);
                }
                else {
                    // A DataStream cell that is not a byte array becomes null through the as cast,
                    // and the MemoryStream in SetRecordStream then throws.
                    DataRecordHelper.SetRecordStream(record, row["DataStream"] as byte[]);
                }
            }
        }

        /// <summary>
        /// Assigns each row column to its field. The table's SchemaTable extended property maps
        /// columns to fields and column kinds. Without it, column names are taken as field names.
        /// Assignment errors go to the callback when one is given and are rethrown otherwise.
        /// </summary>
        static private void SetFieldData(IDataRecord record, DataRow row, Action<Exception, ErrorFieldInfo> handleFieldAssignmentException) {
            if (record != null && row != null) {
                // The mapping is stored on the DataTable under the key "SchemaTable"; if that key
                // is absent the cast of null gives null and the name-based path below is used.
                SchemaTable table = (SchemaTable)row.Table.ExtendedProperties["SchemaTable"];
                for (int i = 0; i < row.Table.Columns.Count; i++) {

                    object value = DBNull.Value;
                    IFieldData field = null;
                    DataColumn column = row.Table.Columns[i];
                    if (table != null) {
                        ColumnInfo info = table.GetColumnInfoForColumn(column.ColumnName);

                        // Value columns are read by the ColumnInfo's column name and written to
                        // the field named in the mapping.
                        if (info.ColumnType == ColumnTypeEnum.ColumnType_Value) {
                            value = row[info.ColumnName];
                            field = record.GetField(info.FieldName) as IFieldData;

                        }
                        else if (info.ColumnType == ColumnTypeEnum.ColumnType_SpecialValue) {
                            value = row[column.ColumnName];
                            if (value != null && value != DBNull.Value) {
                                field = record.GetField(info.FieldName) as IFieldData;
                                // Only real special answers are written; the status names
                                // "Response" and "Empty", which GetStatus emits, are skipped in
                                // any letter case. The cell must hold a string, or the cast
                                // throws.
                                if (!string.Equals((string)value, "Response", StringComparison.OrdinalIgnoreCase) && !string.Equals((string)value, "Empty", StringComparison.OrdinalIgnoreCase)) {
                                    try {
                                        (field.Value as ICoreDataValue).SpecialAnswer = (string)value;
                                    }
                                    catch (Exception e) {
                                        if (handleFieldAssignmentException == null) {
                                            // With no callback the original exception is rethrown
                                            // with its stack trace, which stops loading the
                                            // remaining columns.
                                            throw;
                                        }
                                        // The callback receives the field name and the field's
                                        // out-of-range value, and loading continues with the next
                                        // column.
                                        ErrorFieldInfo erroneousField = new ErrorFieldInfo { FieldName = field.Name, ErroneousDataValue = (field as IDataField).OutOfRangeValue };
                                        handleFieldAssignmentException.Invoke(e, erroneousField);
                                    }
                                }
                            }
                            // Special-value columns are fully handled above, so the value
                            // assignment below is skipped for them; column kinds other than value
                            // and special value leave field null and assign nothing.
                            continue;
                        }
                    }
                    else {
                        // Without a schema mapping, a column whose name matches no field is
                        // skipped because field stays null.
                        value = row[column.ColumnName];
                        field = record.GetField(column.ColumnName) as IFieldData;
                    }

                    if (field != null) {
                        try {
                            // A DBNull cell leaves the field as it is, so empty database values do
                            // not clear data already in the record.
                            AssignField(field, column, value);
                        }
                        catch (Exception e) {
                            // Same handling as for special values: rethrow without a callback,
                            // otherwise report the field and keep going.
                            if (handleFieldAssignmentException == null) {
                                throw;
                            }
                            ErrorFieldInfo erroneousField = new ErrorFieldInfo { FieldName = field.Name, ErroneousDataValue = (field as IDataField).OutOfRangeValue };
                            handleFieldAssignmentException.Invoke(e, erroneousField);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A DBNull cell leaves the field as it is; any other cell value is converted to the
        /// field's data type by SetValue.
        /// </summary>
        private static void AssignField(IFieldData field, DataColumn column, object value) {
            if (value != DBNull.Value) {
                SetValue(field, value);
            }
        }

        /// <summary>
        /// Parses '-' separated set text into member codes, so " 1- 12 " gives {1, 12};
        /// Convert.ToInt32 accepts the spaces around each member. Empty text or an empty member
        /// throws FormatException.
        /// </summary>
        internal static int[] ConvertSetStringToInts(string value) {
            List<int> valuesInSet = new List<int>();

            foreach (string setValue in value.Trim().Split('-')) {
                valuesInSet.Add(Convert.ToInt32(setValue));
            }

            return valuesInSet.ToArray();
        }
    }
}
