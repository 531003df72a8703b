/*
 * Converts single answers between three forms: data values (IDataValue), expression values
 * (IExpressionValue) and the runtime contract's FieldData and BaseAnswerValue. It also maps status
 * strings and enums, rounds decimals to a real type, builds key strings, and writes or reads one
 * data value as a DataValue XML element. Expressions go out through ToFieldData and
 * ToBaseAnswerValue, and answers come back into data values through SetValue(FieldData), which
 * checks the type before calling SetValue(BaseAnswerValue). GetFormattedKeyValue parses a
 * ';'-separated key into expression values and hands them to GetKeyValue. All methods are static;
 * the only shared state is the XML name constants, which the writer and the readers must agree on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IRealType = PritaNor.Blaise.Meta.Runtime.Types.IRealType;
using IStringType = PritaNor.Blaise.Meta.Runtime.Types.IStringType;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using BaseEngine = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
using ValidationStatus = PritaNor.Blaise.Data.Shared.ValidationStatus;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Holds no instance state, so every method may be called in any order; each conversion depends
    /// only on its arguments and the name constants below.
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// These element and attribute names are used by both WriteXml and the two readers, so
        /// renaming one stops existing XML written with the old name from being read back.
        /// </summary>
        private const string xmlElementName = "DataValue";
        private const string xmlDataType = "DataType";
        private const string xmlAnswerStatus = "AnswerStatus";
        private const string xmlSpecialAnswer = "SpecialAnswer";
        private const string xmlValueName = "Value";

        /// <summary>
        /// makes an FieldData from a datavalue.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="valueType"> used for string conversion, by limiting the length of stringvalues</param>
        /// <returns></returns>
        public static BaseEngine.FieldData ToFieldData(string fieldName, IExpressionValue value, IValueType valueType)
        {
            // The field type comes from the expression type via ToFieldDefinitionType, and the
            // answer comes from ToBaseAnswerValue, which truncates strings to valueType's
            // MaxLength; value is dereferenced here first, so it must not be null.
            return new BaseEngine.FieldData()
            {
                BasicFieldDefinition = new BasicFieldDefinition() { Name = fieldName, FieldType = ToFieldDefinitionType(value.ExpressionType) },
                Answer = ToBaseAnswerValue(value, valueType)
            };
        }

        /// <summary>
        /// makes an FieldData that carries only the field name (the upload's key field list).
        /// </summary>
        public static BaseEngine.FieldData ToFieldData(string fieldName)
        {
            // Only Name is set by this initializer; no answer is attached.
            return new BaseEngine.FieldData() { BasicFieldDefinition = new BasicFieldDefinition() { Name = fieldName } };
        }

        /// <summary>
        /// Set a target value with an datavalues FieldData
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetValue(IDataValue target, BaseEngine.FieldData value)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The field type is mapped to a DataType by enum name, so for example a Date field
            // offered to a String target throws ArgumentException naming both types before any
            // value is copied.
            if (ToDataType(value.BasicFieldDefinition.FieldType)!= target.DataType)
            {
                throw new ArgumentException(String.Format("Incompatible types in SetValue: Cannot assign {0} to {1}", Enum.GetName(typeof(FieldDefinitionType), value.BasicFieldDefinition.FieldType) , Enum.GetName(typeof(DataType), target.DataType)));
            }
            // Once the types agree, the answer's status decides what is written to the target.
            SetValue(target, value.Answer);
        }

        /// <summary>
        /// Set a target value with a BaseAnswerValue
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetValue(IDataValue target, BaseAnswerValue value)
        {
            // Normal copies the typed value, SpecialAnswer stores only the special answer text,
            // and Empty clears the target; a status not listed here leaves the target unchanged.
            switch (value.Status)
            {
                case AnswerStatus.Normal:
                    // The answer must be the subclass paired with the target's DataType; because
                    // `as` yields null for any other subclass, reading AnswerValue on it would
                    // throw.
                    switch (target.DataType)
                    {
                        case DataType.String:
                        case DataType.Classification:
                            (target as IDataValue<String>).Value = (value as StringAnswerValue).AnswerValue.Value;
                            break;

                        // Real and Integer targets both hold decimals, matching ToBaseAnswerValue,
                        // which puts either kind into a DecimalAnswerValue.
                        case DataType.Real:
                        case DataType.Integer:
                            (target as IDataValue<Decimal>).Value = (value as DecimalAnswerValue).AnswerValue.Value;
                            break;

                        case DataType.Date:
                            (target as IDataValue<DateTime>).Value = (value as DateAnswerValue).AnswerValue.Value;
                            break;

                        // Enumeration answers carry the category as an Int32 in an
                        // IntegerAnswerValue.
                        case DataType.Enumeration:
                            (target as IDataValue<Int32>).Value = (value as IntegerAnswerValue).AnswerValue.Value;
                            break;

                        // new DateTime(ticks) counts from DateTime's zero tick, so the time of day
                        // lands on the earliest possible day; ToBaseAnswerValue undoes this by
                        // taking TimeOfDay.
                        case DataType.Time: // if the datavalue is a time, the value needs to be converted into a DateTime.
                            (target as IDataValue<DateTime>).Value = new DateTime((value as TimeAnswerValue).AnswerValue.Value.Ticks);
                            break;

                        // The set's integers are copied one by one into a fresh int[] in the order
                        // they are enumerated, so a set {1, 3} becomes the array [1, 3] owned by
                        // the target alone.
                        case DataType.Set:
                            List<int> listOfIntegers = new List<int>();
                            foreach (var v in (value as ListOfIntegersAnswerValue).AnswerValue.Value)
                            {
                                listOfIntegers.Add(v);
                            }
                            int[] array = new int[listOfIntegers.Count];
                            listOfIntegers.CopyTo(array);

                            (target as IDataValue<Int32[]>).Value = array;
                            break;
                    }
                    break;
                // Only the special answer text is assigned; the target is not cleared first.
                case AnswerStatus.SpecialAnswer:
                    ((ICoreDataValue)target).SpecialAnswer = value.SpecialAnswer;
                    break;
                // An empty answer discards whatever the target held.
                case AnswerStatus.Empty:
                    target.Clear();
                    break;
            }
        }

        /// <summary>
        /// makes the corresponding BaseAnswerValue of an IExpressionValue.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="valueType">valuetype is used to shorten the value when the type is string</param>
        /// <returns></returns>
        public static BaseAnswerValue ToBaseAnswerValue(IExpressionValue value, IValueType valueType = null)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Every supported case below assigns a new answer object, and any other expression
            // type throws, so result is set before the status step.
            BaseAnswerValue result = null;
            // Each expression type gets its matching answer subclass; the typed AnswerValue is
            // filled only when the expression is Correct, otherwise it stays unset and the status
            // step marks the answer Empty.
            switch (value.ExpressionType)
            {
                case (ExpressionType.String):
                case (ExpressionType.Classification):
                    StringAnswerValue stringAnswerValue = new StringAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        // Classifications and strings both become a StringAnswerValue, but each
                        // uses its own conversion to text.
                        string obj = value.ExpressionType == ExpressionType.Classification ?
                            Convert.ToClassification(value) :
                            Convert.ToString(value);

                        // if type is known, shorten the string to length of type
                        if (valueType != null)
                        {
                            // Truncation applies only when valueType's DataType is String, the
                            // text is non-empty and MaxLength is set; for example, MaxLength 5
                            // turns "Amsterdam" into "Amste".
                            if (valueType.DataType == DataType.String)
                            {
                                // A value type whose DataType is String is expected to implement
                                // IStringType, since MaxLength is read from the cast result.
                                IStringType stringType = valueType as IStringType;
                                if(!String.IsNullOrEmpty(obj)) { 
                                    if(stringType.MaxLength.HasValue)
                                    {
                                        if(obj.Length > stringType.MaxLength.Value)
                                        {
                                            obj = obj.Substring(0, stringType.MaxLength.Value);
                                        }
                                    }
                                }
                            }
                        }

                        stringAnswerValue.AnswerValue = new StringObjectValue() { Value = obj };
                    }
                    result = stringAnswerValue;
                    break;

                case (ExpressionType.Real):
                case (ExpressionType.Integer):
                    // Integer and Real expressions share one DecimalAnswerValue, so an Integer
                    // answer reaches its target as a decimal, as SetValue expects.
                    DecimalAnswerValue intergerAnswerValue = new DecimalAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        intergerAnswerValue.AnswerValue = new DecimalObjectValue()
                        {
                            Value = value.ExpressionType == ExpressionType.Integer ?
                                Convert.ToInteger(value) :
                                Convert.ToReal(value)
                        };
                    }
                    result = intergerAnswerValue;
                    break;

                case (ExpressionType.Date):
                    DateAnswerValue dateAnswerValue = new DateAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        dateAnswerValue.AnswerValue = new DateObjectValue(){ Value = Convert.ToDate(value) } ;
                    }
                    result = dateAnswerValue;
                    break;

                case (ExpressionType.Time):
                    TimeAnswerValue timeAnswerValue = new TimeAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        // Only TimeOfDay is kept, so the date part of the converted value is
                        // dropped; SetValue rebuilds a DateTime from these ticks.
                        timeAnswerValue.AnswerValue = new TimeObjectValue() { Value = Convert.ToTime(value).TimeOfDay };
                    }
                    result = timeAnswerValue;
                    break;

                case (ExpressionType.Enumeration):
                    IntegerAnswerValue enumerationAnswerValue = new IntegerAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        enumerationAnswerValue.AnswerValue = new IntegerObjectValue() { Value = Convert.ToEnumeration(value) };
                    }
                    result = enumerationAnswerValue;
                    break;
                    
                case (ExpressionType.Set):
                    ListOfIntegersAnswerValue integerSetAnswerValue = new ListOfIntegersAnswerValue();
                    if (value.ExpressionStatus == ExpressionStatus.Correct)
                    {
                        // The set is stored as a list of integers, which SetValue later copies
                        // into an int[].
                        integerSetAnswerValue.AnswerValue = new ListOfIntegersObjectValue() { Value = Convert.ToSet(value) };
                    }
                    result = integerSetAnswerValue;
                    break;
                    
                default:
                    // Unsupported expression types fail here with the type's name rather than
                    // returning null.
                    throw new ArgumentException("Cannot convert expressiontype " + Enum.GetName(typeof(ExpressionType),value.ExpressionType) + " to BaseAnswerValue");
                }

                if (result != null)
                {
                    // Correct maps to Normal and every other status maps to Empty, so this method
                    // never produces a SpecialAnswer status.
                    switch (value.ExpressionStatus)
                    {
                        case (ExpressionStatus.Correct):
                            result.Status = AnswerStatus.Normal;
                            break;
                        default:
                            result.Status = AnswerStatus.Empty;
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// returns the DataType that corresponds to fieldtype. the types are equal except for Real -> decimal
        /// </summary>
        /// <param name="fieldtype"></param>
        /// <returns></returns>
        public static DataType ToDataType(FieldDefinitionType fieldtype)
        {
            // Real is returned directly; every other field type is looked up by its name, so its
            // member name must also exist in DataType.
            if (fieldtype == FieldDefinitionType.Real){
                return DataType.Real;
            }

            // DataType.Parse is Enum.Parse reached through the enum type; it matches names
            // case-sensitively and throws ArgumentException when DataType has no member of that
            // name.
            return (DataType)DataType.Parse(typeof(DataType), Enum.GetName(typeof(FieldDefinitionType), fieldtype));
        }

        /// <summary>
        /// returns the FieldDefinitionType that corresponds to kind. the types are equal by name
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static FieldDefinitionType ToFieldDefinitionType(ExpressionType kind)
        {
            // Real is returned directly; any other expression type must have a FieldDefinitionType
            // member of the same name, or Enum.Parse throws.
            if (kind == ExpressionType.Real){
                return FieldDefinitionType.Real;
            }

            return (FieldDefinitionType) FieldDefinitionType.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(ExpressionType), kind));
        }

        /// <summary>
        /// Matches ignore case, so "response" gives Response; "DontKnow" and "Refusal" both give
        /// SpecialAnswer, so which of the two was meant is not kept in the result.
        /// </summary>
        public static DataValues.AnswerStatus ToAnswerStatus(string value)
        {
            StringComparer comp = StringComparer.InvariantCultureIgnoreCase;

            if (comp.Equals(value, "Response"))
            {
                return DataValues.AnswerStatus.Response;
            }
            else if (comp.Equals(value, "Unprocessed"))
            {
                return DataValues.AnswerStatus.Empty;
            }
            else if (comp.Equals(value, "DontKnow") || comp.Equals(value, "Refusal"))
            {
                return DataValues.AnswerStatus.SpecialAnswer;
            }

            // A null or unrecognised string reaches this throw, because the comparer treats null
            // as unequal to every name.
            throw new ArgumentException("Invalid FieldStatus " + value);
        }

        /// <summary>
        /// Maps the four validation names, ignoring case, so "clean" gives Clean; any other string,
        /// including null, throws ArgumentException.
        /// </summary>
        public static ValidationStatus ToFormStatus(string value)
        {
            StringComparer comp = StringComparer.InvariantCultureIgnoreCase;

            if (comp.Equals(value, "NotChecked"))
            {
                return ValidationStatus.NotChecked;
            }
            else if (comp.Equals(value, "Clean"))
            {
                return ValidationStatus.Clean;
            }
            else if (comp.Equals(value, "Dirty"))
            {
                return ValidationStatus.Dirty;
            }
            else if (comp.Equals(value, "Suspect"))
            {
                return ValidationStatus.Suspect;
            }
            throw new ArgumentException("Invalid ValidationStatus " + value);
        }

        /// <summary>
        /// returns value when checkValue is false, returns value rounded to realType properties when checkValue is true
        /// </summary>
        /// <param name="checkValue"></param>
        /// <param name="value"></param>
        /// <param name="realType"></param>
        /// <returns></returns>
        public static decimal RoundValueIfNeeded(bool checkValue, decimal value, IRealType realType)
        {
            // When checkValue is false, the value is returned unchanged and realType is never
            // read; when it is true, realType must be supplied.
            decimal roundedValue = value;
            if (checkValue)
            {
                int? decimals = realType.Decimals;
                if (decimals.HasValue)
                {
                    // A known decimal count rounds half away from zero; for example, with Decimals
                    // 2, 2.345 becomes 2.35.
                    roundedValue = Math.Round(value, decimals.Value, MidpointRounding.AwayFromZero);
                }
                else
                {
                    // Without a decimal count, the invariant string form, including any minus
                    // sign, is measured against the type's maximum length.
                    int maxLength = realType.GetMaxLength();
                    string valueString = value.ToString(CultureInfo.InvariantCulture);
                    if (valueString.Length > maxLength)
                    {
                        int posDecimalSeparator = valueString.IndexOf('.');

                        // If the separator leaves room, rounding keeps maxLength - 1 -
                        // separatorIndex decimals; for example, maxLength 6 and 12.34567 give
                        // separator index 2 and 3 decimals, so the result is 12.346, six
                        // characters long.
                        if (posDecimalSeparator > 0 && posDecimalSeparator < maxLength - 1)
                        {
                            roundedValue = Math.Round(value, maxLength - 1 - posDecimalSeparator, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            // With no separator, or one at or beyond maxLength - 1, the value is
                            // rounded to a whole number with the default to-even midpoint rule;
                            // for example, maxLength 4 and 12345.6 give 12346, and 12.5 would give
                            // 12.
                            roundedValue = Math.Round(value);
                        }
                    }
                }
            }
            return roundedValue;
        }

        /// <summary>
        /// returns a string which contains the stringrepresentation of the keyValues
        /// </summary>
        /// <param name="keyValues"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetKeyValue(IExpressionValueCollection keyValues, IKeyDefinition key)
        { 
            // Concatenates each key field's rendered text in field order with no separator, for
            // example "A" then "B" gives "AB"; the loop runs over keyValues.Count and indexes
            // key.Fields by the same position.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < keyValues.Count; i++)
            {
                IValueType keyValueType = GetKeyValueType(i, key);
                // A field whose type cannot be resolved is skipped, contributing nothing to the
                // key.
                if (keyValueType != null)
                {
                    string keyValueString = Key.GetKeyValue(keyValues[i], keyValueType);
                    if (!String.IsNullOrEmpty(keyValueString))
                    {
                        sb.Append(keyValueString);
                    }
                    else
                    {
                        // If any resolved field renders as null or empty, the whole key is
                        // reported as empty rather than as a partial string.
                        return String.Empty;
                    }
                }
            }
            return sb.ToString(); 
        }

        /// <summary>
        /// returns IValueType of keyfield i in key
        /// </summary>
        /// <param name="i"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static IValueType GetKeyValueType(int i, IKeyDefinition key)
        {
            // A type is found only when the field's Information is an ITypedObjectInformation; its
            // TypeName is then resolved through its MetaEntity, and null results if that type is
            // not an IValueType.
            ITypedObjectInformation typedObjectInformation = key.Fields[i].Information as ITypedObjectInformation;
            if (typedObjectInformation != null)
            {
                return typedObjectInformation.MetaEntity.GetType(typedObjectInformation.TypeName) as IValueType;
            }
            return null;
        }

        /// <summary>
        /// formats the unformattedKeyValue (for instance; take the ';' from the end of a unformatted string) to the formatting of the keyDefinition (front padding)
        /// </summary>
        /// <param name="unformattedKeyValue"></param>
        /// <param name="keyDefinition"></param>
        /// <returns></returns>
        public static string GetFormattedKeyValue(string unformattedKeyValue, IKeyDefinition keyDefinition)
        {
            // "12;AB" splits into two parts; a trailing separator, as in "12;AB;", yields a third,
            // empty part, so the count must equal the number of key fields exactly or this throws.
            string[] unformattedKeyValues = unformattedKeyValue.Split(';');
            if (unformattedKeyValues.Length != keyDefinition.Fields.Count) {
                throw new Exception(
                    String.Format("Specified key does not contain the correct number of key field values ({0}, while is should be {1})", unformattedKeyValues.Length, keyDefinition.Fields.Count)
                    );
            }

            ExpressionValueCollection keyValues = new ExpressionValueCollection();
            for (int i = 0; i < keyDefinition.Fields.Count; i++)
            {
                // Only Integer and String key fields are parsed. A field of any other type aborts
                // the formatting, so the collection always matches the field list.
                DataType datatype = GetKeyValueType(i, keyDefinition).DataType;
                // A field whose type cannot be resolved gives null from GetKeyValueType, so
                // reading DataType on it throws before this switch is reached.
                switch (datatype)
                {
                    case (DataType.Integer):
                        int keyInteger;
                        // int.TryParse accepts surrounding white space but rejects text such as
                        // "4.2", which throws with the offending part in the message.
                        if(int.TryParse(unformattedKeyValues[i], out keyInteger))
                        {
                            keyValues.Add(new IntegerExpressionValue(keyInteger));
                        }
                        else
                        {
                            throw new Exception(String.Format("Key field value {0} is not a correct integer", unformattedKeyValues[i]));
                        }
                        break;
                    case (DataType.String):
                        // String parts are kept as written; any padding comes from the rendering
                        // in GetKeyValue.
                        keyValues.Add(new StringExpressionValue(unformattedKeyValues[i]));
                        break;
                    default: 
                        throw new Exception(String.Format("Key field type {0} is not supported", Enum.GetName(typeof(DataType), datatype)));
                }

            }
            // Rendering goes through GetKeyValue, so the result follows Key.GetKeyValue for each
            // field type and becomes String.Empty if any field renders empty.
            return GetKeyValue(keyValues, keyDefinition);
        }
        
        /// <summary>
        /// Does a XML write on a datavalue.  The value shall be child of root of the XmlWriter
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="dataValue"></param>
        public static void WriteXml(XmlWriter writer, IDataValue dataValue)
        {
            // Defaults to writing no DataType attribute and writing the element even when the
            // value is empty.
            WriteXml(writer, dataValue, false);
        }

        /// <summary>
        /// Does a XML write on a datavalue.  The value shall be child of root of the XmlWriter
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="dataValue"></param>
        public static void WriteXml(XmlWriter writer, IDataValue dataValue, bool writeDataType)
        {
            // Without the DataType attribute, the output can be read back only into an existing
            // value with ReadXml, not by ReadDataValue.
            WriteXml(writer, dataValue, writeDataType, false);
        }
        
        /// <summary>
        /// Does a XML write on a datavalue.  The value shall be child of root of the XmlWriter
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="dataValue"></param>
        public static void WriteXml(XmlWriter writer, IDataValue dataValue, bool writeDataType, bool onlyWhenNotEmpty)
        {
            if (dataValue == null)
            {
                throw new ArgumentNullException("dataValue");
            }

            // The element is omitted only when onlyWhenNotEmpty is set and the status is Empty;
            // ReadXml with isOptional then turns the missing element back into a cleared value.
            if (!(onlyWhenNotEmpty && ((ICoreDataValue)dataValue).AnswerStatus == DataValues.AnswerStatus.Empty)) {

                // The element carries only attributes, for example DataType, then AnswerStatus,
                // then either Value or SpecialAnswer, and has no child content.
                writer.WriteStartElement(xmlElementName);

                if (writeDataType)
                {
                    writer.WriteAttributeString(xmlDataType, Enum.GetName(typeof(DataType), dataValue.DataType));
                }

                // The status is written by enum name, which ReadXml parses back with Enum.Parse.
                writer.WriteAttributeString(xmlAnswerStatus, Enum.GetName(typeof(DataValues.AnswerStatus), ((ICoreDataValue)dataValue).AnswerStatus));

                switch (((ICoreDataValue)dataValue).AnswerStatus)
                {
                    case DataValues.AnswerStatus.Response:
                        // The value's text comes from DataValues.Convert.ToXml, and ReadXml reads
                        // it back with DataValues.Convert.SetXmlValue; an Empty status writes
                        // neither Value nor SpecialAnswer.
                        writer.WriteAttributeString(xmlValueName, DataValues.Convert.ToXml(dataValue));
                        break;
                    case DataValues.AnswerStatus.SpecialAnswer:
                        writer.WriteAttributeString(xmlSpecialAnswer, ((ICoreDataValue)dataValue).SpecialAnswer);
                        break;
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads an IDataValue as xml. The TypeID is also read and a correct instantiated datavalue is returned.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static IDataValue ReadDataValue(XmlReader reader)
        {
            IDataValue value = null;
            // IsStartElement first skips white space and comments; at a DataValue element, the
            // DataType attribute chooses which value class ValueFactory creates, so a missing
            // attribute makes the parse throw.
            if (reader.IsStartElement(xmlElementName))
            {
                value = ValueFactory.CreateValue((DataType)DataType.Parse(typeof(DataType), reader.GetAttribute(xmlDataType)));
                ReadXml(reader, value);
            }
            else
            {
                // At any other node, this call throws an XmlException, so the method returns a
                // value or throws and does not return null on that path.
                reader.ReadStartElement(xmlElementName);
            }
            return value;
        }

        /// <summary>
        /// Reads an IDataValue as xml. The reader must be positioned on the child of root of the document containing the Answer element
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataValue"></param>
        public static void ReadXml(XmlReader reader, IDataValue dataValue)
        {
            ReadXml(reader, dataValue, false);
        }

        /// <summary>
        /// Reads an IDataValue as xml. The reader must be positioned on the child of root of the document containing the Answer element
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataValue"></param>
        public static void ReadXml(XmlReader reader, IDataValue dataValue, bool isOptional)
        {
            // The value must be supplied, since its status and content are overwritten in place.
            if (dataValue == null)
            {
                throw new ArgumentNullException("dataValue");
            }

            if (reader.IsStartElement(xmlElementName))
            {
                // The AnswerStatus attribute is parsed case-sensitively and must be present;
                // Response sets the value from the Value attribute, SpecialAnswer sets its text,
                // and any other status clears.
                switch ((DataValues.AnswerStatus)Enum.Parse(typeof(DataValues.AnswerStatus), reader.GetAttribute(xmlAnswerStatus)))
                {
                    case DataValues.AnswerStatus.Response:
                        DataValues.Convert.SetXmlValue(dataValue, reader.GetAttribute(xmlValueName));
                        break;

                    case DataValues.AnswerStatus.SpecialAnswer:
                        ((ICoreDataValue)dataValue).SpecialAnswer = reader.GetAttribute(xmlSpecialAnswer);
                        break;

                    default:
                        dataValue.Clear();
                        break;
                }
                // This moves the reader past the element's start tag, which for the attribute-only
                // element written by WriteXml also consumes the whole element.
                reader.ReadStartElement();
            }
            else
            {
                // An optional value with no element is treated as empty, matching WriteXml's
                // onlyWhenNotEmpty; otherwise ReadStartElement throws an XmlException naming the
                // node found.
                if (isOptional)
                {
                    dataValue.Clear();
                }
                else
                {
                    reader.ReadStartElement(xmlElementName);
                }
            }
        }
    }
}
