/*
 * Converts one hierarchical record to and from XML through IXmlSerializable. ReadXml clears the
 * record and walks the elements recursively. It resolves each element name against the record, a
 * block or an array (by its blaiseIndex attribute), then fills in a value, a special answer from
 * blaiseStatus, and persistent field properties kept as attributes. WriteXml walks only created
 * items and keeps block and array ancestors on the _parentFieldNames stack. It opens their
 * elements only when a data field below them with a nonzero answer status is written, so
 * unanswered branches leave no elements. Value and special-answer errors during reading go to
 * ImportExceptionHandler, whose GoOn flag can stop the read; without a handler they are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;

namespace PritaNor.Blaise.Data.Provider.XmlData
{
    public partial class XmlRecordReader : IXmlSerializable
    {
        #region Privates
        /// <summary>
        /// The record that is read into and written from; it is also the source of Datamodel for
        /// type lookups.
        /// </summary>
        private IHierarchicalRecord _dataRecord;
        private Settings _settings;
        /// <summary>
        /// Stack of ancestor block and array elements used by WriteXml, outermost first; rebuilt on
        /// every WriteXml call.
        /// </summary>
        private List<FieldInfo> _parentFieldNames;
        /// <summary>
        /// Cleared when an import error handler sets GoOn to false; that ends every ReadFields
        /// loop, and ReadXml does not reset it.
        /// </summary>
        private bool _goOnReading;
        /// <summary>
        /// Zero-based form number; errors report it plus one as the row number.
        /// </summary>
        private int _formID;
        #endregion

        #region Constants
        // Xml schema 1.1 constants...
        const string xmlIndex = "blaiseIndex";
        /// <summary>
        /// Its values "array" and "set" mark a container element: an array holding items, or a set
        /// holding choice elements.
        /// </summary>
        const string xmlContainerType = "blaiseContainerType";
        const string xmlArray = "array";
        const string xmlSet = "set";
        /// <summary>
        /// Holds the lowercased special answer on an empty element, written together with
        /// nil="true".
        /// </summary>
        const string xmlStatus = "blaiseStatus";
        const string xmlEmpty = "empty";
        const string xmlDontKnow = "dontknow";
        const string xmlRefusal = "refusal";
        const string xmlChoice = "choice";
        const string xmlNil = "nil";
        const string xmlTrue = "true";
        /// <summary>
        /// These two attributes are carried only on the root element.
        /// </summary>
        const string xmlActiveMode = "activeMode";
        const string xmlValidationStatus = "validationStatus";
        #endregion
        #region Methods
        #region Constructors
        public XmlRecordReader(IHierarchicalRecord dataRecord)
        {
            // A null record is rejected at once, because every read and write dereferences it.
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }
            _dataRecord = dataRecord;
            // Each reader gets its own Settings object, and the property has no setter.
            _settings = new Settings();
            _goOnReading = true;
            _formID = 0;
        }
        #endregion
        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // IsStartElement skips whitespace and comments; if the reader is not on an element,
            // the record is left as it was and nothing is read.
            if (!reader.IsStartElement()) return;
            // Clearing first means that fields absent from the XML do not keep values from before
            // the read.
            DataRecord.ClearData();
            string activeMode = reader.GetAttribute(xmlActiveMode);
            if (!string.IsNullOrEmpty(activeMode))
            {
                DataRecord.ActiveMode = activeMode;
            }

            string validationStatus = reader.GetAttribute(xmlValidationStatus);
            if (!string.IsNullOrEmpty(validationStatus))
            {
                var status = (ValidationStatus)Enum.Parse(typeof(ValidationStatus), validationStatus);
            }

            // Captured before ReadStartElement moves the reader on; an empty root such as
            // <Record/> has no end tag, so ReadEndElement must be skipped.
            bool isEmptyEle = reader.IsEmptyElement;
            reader.ReadStartElement();
            ReadFields(reader, null);
            // Once a handler has stopped the import, the reader is left inside the record and its
            // end tag is not consumed.
            if (!isEmptyEle && _goOnReading)
            {
                reader.ReadEndElement();
            }
        }

        private void ReadFields(XmlReader reader, IField parentField)
        {
            // Stops at the parent's end tag, where IsStartElement is false, or once reading has
            // been stopped.
            while (_goOnReading && reader.IsStartElement())
            {
                ReadField(reader, parentField);
            }
        }

        /// <summary>
        /// Reads one element and everything below it, leaving the reader past its end tag.
        /// </summary>
        private void ReadField(XmlReader reader, IField parentField)
        {
            string fieldIndex = reader.GetAttribute(xmlIndex);
            string containerType = reader.GetAttribute(xmlContainerType);
            string localName = reader.LocalName;
            string attrValue = null;
            IField field;
            
            // Under a block the element name picks the child; under an array the blaiseIndex
            // attribute picks the item and the name is ignored, so a container item with
            // blaiseIndex="2" resolves to item 2. A missing index makes int.Parse throw.
            if (parentField != null)
            {
                var blockField = parentField as IBlockField;
                if (blockField != null)
                {
                    field = blockField.GetField(localName);
                }
                else
                {
                    var arrayField = parentField as IArrayField;
                    int idx = int.Parse(fieldIndex);
                    field = arrayField[idx];
                }                
            }
            else
            {
                // Top-level elements are looked up by name in the record itself.
                field = DataRecord.GetField(localName);
            }
            // Matches the layout without array containers, where items appear directly as <Q
            // blaiseIndex="2"> under the array's own name: the name finds the array and the index
            // finds the item.
            if (field is IArrayField && fieldIndex != null)
            {
                var arrayField = field as IArrayField;

                int idx = int.Parse(fieldIndex);
                field = arrayField[idx];
            }
            // The status is read only from empty elements, which is how WriteField emits special
            // answers; a status on an element with content is ignored.
            bool isEmptyEle = reader.IsEmptyElement;
            if (isEmptyEle)
            {
                attrValue = reader.GetAttribute(xmlStatus);
            }
            // Properties live in attributes, so they must be read while the reader is still on the
            // start tag.
            if (field is IDataField)
            {
                ReadFieldProperties(reader, field as IDataField);
            }
            reader.ReadStartElement();
            if (field is IDataField)
            {
                var dataField = field as IDataField;
                if (attrValue == null)
                {
                    // An empty element has no content left to read once the reader is past it.
                    if (!isEmptyEle)
                    {
                        ReadDataValue(reader, dataField);
                    }
                }
                else
                {
                    string val = string.Empty;
                    try
                    {
                        // set special answer... "DontKnow" or "Refusal" or the status as given
                        if (StringComparer.OrdinalIgnoreCase.Equals(attrValue, xmlDontKnow))
                        {
                            val = "DontKnow";
                        }
                        else if (StringComparer.OrdinalIgnoreCase.Equals(attrValue, xmlRefusal))
                        {
                            val = "Refusal";
                        }
                        else
                        {
                            // Other statuses, such as "empty", pass through in the case they were
                            // written in; the two branches above restore the mixed case that
                            // WriteField lowercased.
                            val = attrValue;
                        }
                        dataField.Value.SpecialAnswer = val;
                    }
                    catch (Exception ex)
                    {
                        // The handler receives the field name, the 1-based row and the text that
                        // failed, and its GoOn flag decides whether reading continues.
                        if (ImportExceptionHandler != null)
                        {
                            var info = new ErrorFieldInfo
                            {
                                FieldName = dataField.FullName, 
                                RowNumber = _formID + 1,
                                ErroneousStringValue = val
                            };
                            ImportExceptionHandler(ex, info);
                            _goOnReading = info.GoOn;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            else if (field is IBlockField)
            {
                // Children of a block are resolved by name.
                ReadFields(reader, field as IBlockField);
            }
            else if (field is IArrayField)
            {
                // Children of an array are resolved by their blaiseIndex attribute.
                ReadFields(reader, field);
            }
            // An empty element was fully consumed by ReadStartElement and has no end tag.
            if (!isEmptyEle)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Accepts either a category name or a numeric code: the text is looked up among the
        /// categories and, if absent, parsed as an int, so output written with or without
        /// UseNumberOnEnums reads back. For example, a category "Yes" with code 1 reads from "Yes"
        /// or "1"; text that is neither makes int.Parse throw FormatException.
        /// </summary>
        private static int ReadEnumValue(XmlReader reader, IEnumerationType enumType)
        {
            string code = reader.ReadContentAsString();
            int idx = enumType.Categories.IndexOf(code);
            if (idx >= 0)
            {
                return enumType.Categories[idx].Code;
            }
            else
            {
                return int.Parse(code);
            }
        }

        /// <summary>
        /// Reads the element's text content into the field's typed value; the reader must already
        /// be past the start tag.
        /// </summary>
        private void ReadDataValue(XmlReader reader, IDataField dataField)
        {
            try
            {
                IDataValue dataValue = dataField.Value;
                switch (dataValue.DataType)
                {
                    case DataType.String:
                    case DataType.Classification:
                        (dataValue as IDataValue<string>).Value = reader.ReadContentAsString();
                        break;
                    // Integer and Real share a decimal value, so both "42" and "4.5" are read with
                    // ReadContentAsDecimal.
                    case DataType.Integer:
                    case DataType.Real:
                        (dataValue as IDataValue<decimal>).Value = reader.ReadContentAsDecimal();
                        break;
                    case DataType.Enumeration:
                        IEnumerationType enumType = Datamodel.GetType(dataField.Definition.TypeName) as IEnumerationType;
                        (dataValue as IDataValue<int>).Value = ReadEnumValue(reader, enumType);
                        break;
                    // A set's members arrive as child elements, each read like an enumeration; the
                    // loop ends at the field's own end tag.
                    case DataType.Set:
                        ISetType setType = Datamodel.GetType(dataField.Definition.TypeName) as ISetType;
                        enumType = Datamodel.GetType(setType.MemberType) as IEnumerationType;
                        List<int> codes = new List<int>();
                        while (reader.IsStartElement())
                        {
                            reader.ReadStartElement();
                            codes.Add(ReadEnumValue(reader, enumType));
                            reader.ReadEndElement();
                        }
                        (dataValue as IDataValue<int[]>).Value = codes.ToArray();
                        break;
                    // Date and Time values are both held as DateTime.
                    case DataType.Date:
                        (dataValue as IDataValue<DateTime>).Value = reader.ReadContentAsDateTime();
                        break;
                    case DataType.Time:
                        (dataValue as IDataValue<DateTime>).Value = reader.ReadContentAsDateTime();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The handler also receives any out-of-range value the field recorded, and its
                // GoOn flag then decides whether the import goes on.
                if (ImportExceptionHandler != null)
                {
                    var info = new ErrorFieldInfo 
                    { 
                        FieldName = dataField.FullName,
                        RowNumber = _formID + 1
                    };
                    if (dataField.OutOfRangeValue != null)
                    {
                        info.ErroneousDataValue = dataField.OutOfRangeValue;
                    }
                    ImportExceptionHandler(ex, info);
                    _goOnReading = info.GoOn;
                }
                else
                {
                    throw;
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // A fresh stack per call, so an earlier WriteXml leaves no ancestors behind.
            _parentFieldNames = new List<FieldInfo>();
            // The root is named by Settings.DataRecordName; validationStatus is always written,
            // activeMode only when it is set.
            writer.WriteStartElement(this.Settings.DataRecordName);
            if (!string.IsNullOrEmpty(DataRecord.ActiveMode))
            {
                writer.WriteAttributeString(xmlActiveMode, DataRecord.ActiveMode);
            }
            writer.WriteAttributeString(xmlValidationStatus, DataRecord.ValidationStatus.ToString());
            WriteFields(writer, null);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Picks the children to visit from the parent's kind: the record for null, a block's
        /// fields, or an array's items; any other parent writes nothing. Only created items are
        /// enumerated.
        /// </summary>
        private void WriteFields(XmlWriter writer, IField parentField)
        {
            IEnumerator<IField> Enumerator = null;
            if (parentField == null)
            {
                Enumerator = DataRecord.Fields.GetCreatedItems();
            }
            else if (parentField is IBlockField)
            {
                Enumerator = (parentField as IBlockField).Fields.GetCreatedItems();
            }
            else if (parentField is IArrayField)
            {
                Enumerator = (parentField as IArrayField).GetCreatedItems();
            }
            if (Enumerator != null)
            {
                Enumerator.Reset();
                while (Enumerator.MoveNext())
                {
                    WriteField(writer, Enumerator.Current);
                }
            }
        }

        /// <summary>
        /// With UseNumberOnEnums the code is written as a number, otherwise as the category name; a
        /// code with no category writes no text.
        /// </summary>
        private void WriteEnumValue(XmlWriter writer, IEnumerationType enumType, int code)
        {
            if (Settings.UseNumberOnEnums)
            {
                writer.WriteValue(code);
            }
            else
            {
                int idx = enumType.Categories.IndexOf(code);
                if (idx >= 0)
                {
                    writer.WriteString(enumType.Categories[idx].Name);
                }
            }
        }

        /// <summary>
        /// Defers an ancestor element: it is recorded here but not written until a data field below
        /// it has something to write.
        /// </summary>
        private void AddParentName(string fieldName, int? arrayIndex, bool isContainerArray)
        {
            _parentFieldNames.Add(new FieldInfo 
            { 
                name = fieldName, 
                index = arrayIndex,
                isContainer = isContainerArray
            });
        }

        /// <summary>
        /// Pops the innermost ancestor and closes its element only if it was opened, keeping start
        /// and end tags balanced.
        /// </summary>
        private void RemoveParentName(XmlWriter writer)
        {
            if (_parentFieldNames.Count > 0)
            {
                int idx = _parentFieldNames.Count - 1;
                if (_parentFieldNames[idx].written)
                {
                    writer.WriteEndElement();
                }
                _parentFieldNames.RemoveAt(idx);
            }
        }

        /// <summary>
        /// Opens every not-yet-written ancestor, outermost first, so a deep answer gets its whole
        /// chain of block and array elements; the container attribute goes right after the start
        /// tag, before any child is written.
        /// </summary>
        private void WriteMissingFieldNames(XmlWriter writer)
        {
            foreach (var info in _parentFieldNames)
            {
                if (!info.written)
                {
                    StartField(writer, info);
                    if (info.isContainer)
                    {
                        writer.WriteAttributeString(xmlContainerType, xmlArray);
                    }
                }
            }
        }

        /// <summary>
        /// The Set case writes an attribute, which works because only attributes, and no content,
        /// have been written to the element by this point.
        /// </summary>
        private void WriteDataValue(XmlWriter writer, IDataField dataField)
        {
            IDataValue dataValue = dataField.Value;
            switch (dataField.Value.DataType)
            {
                case DataType.String:
                case DataType.Classification:
                    writer.WriteString((dataValue as IDataValue<string>).Value);
                    break;
                // Integer and Real both write the decimal through WriteValue, which uses XML
                // number formatting regardless of culture.
                case DataType.Integer:
                case DataType.Real:
                    writer.WriteValue((dataValue as IDataValue<decimal>).Value);
                    break;
                case DataType.Enumeration:
                    var enumType = Datamodel.GetType(dataField.Definition.TypeName) as IEnumerationType;
                    WriteEnumValue(writer, enumType, (dataValue as IDataValue<int>).Value);
                    break;
                // Each set member becomes one choice element; for example codes {1, 3} give two
                // choice elements, holding names or numbers as WriteEnumValue decides.
                case DataType.Set:
                    var setType = Datamodel.GetType(dataField.Definition.TypeName) as ISetType;
                    enumType = Datamodel.GetType(setType.MemberType) as IEnumerationType;
                    writer.WriteAttributeString(xmlContainerType, xmlSet);
                    foreach (var code in (dataValue as IDataValue<int[]>).Value)
                    {
                        writer.WriteStartElement(xmlChoice);
                        WriteEnumValue(writer, enumType, code);
                        writer.WriteEndElement();
                    }
                    break;
                // Dates and times use the fixed formats yyyy-MM-dd and HH:mm:ss, whatever the
                // current culture.
                case DataType.Date:
                    writer.WriteValue((dataValue as IDataValue<DateTime>).Value.ToString("yyyy-MM-dd"));
                    break;
                case DataType.Time:
 					writer.WriteValue((dataValue as IDataValue<DateTime>).Value.ToString("HH:mm:ss"));
                    break;
            }
        }

        /// <summary>
        /// Opens a deferred ancestor once and marks it, so that RemoveParentName later knows to
        /// close it.
        /// </summary>
        private void StartField(XmlWriter writer, FieldInfo info)
        {
            if (!info.written)
            {
                StartField(writer, info.name, info.index);
                info.written = true;
            }
        }

        /// <summary>
        /// Writes the start tag and, for array items, the blaiseIndex attribute the reader uses to
        /// find the item.
        /// </summary>
        private void StartField(XmlWriter writer, string localName, int? index)
        {
            writer.WriteStartElement(localName);
            if (index != null)
            {
                writer.WriteAttributeString(xmlIndex, index.ToString());
            }
        }

        private void WriteField(XmlWriter writer, IField field)
        {
            string fieldShortName = field.LocalName;
            int? idx = null;
            // An item's LocalName carries its index in brackets: for "Item[12]" pos is 4 and the
            // index text is the 2 characters from position 5, giving 12. The name becomes "Item",
            // with ContainerItemPostFix added when containers are on.
            if (fieldShortName.EndsWith("]"))
            {
                int pos = fieldShortName.IndexOf('[');
                idx = int.Parse(fieldShortName.Substring(pos + 1, fieldShortName.Length - pos - 2));
                fieldShortName = fieldShortName.Substring(0, pos);
                if (this.Settings.UseArrayContainer)
                {
                    fieldShortName += this.Settings.ContainerItemPostFix;
                }
            }

            var dataField = field as IDataField;
            bool handleField = true;
            // Blocks and array containers are deferred; with UseArrayContainer off, an array gets
            // no element of its own and its items are written straight into the parent, each with
            // its index.
            if (dataField == null)
            {
                bool isContainerArray = false;
                if (field is IArrayField)
                {
                    if (this.Settings.UseArrayContainer)
                    {
                        isContainerArray = true;
                    }
                    else
                    {
                        handleField = false;
                    }
                }
                // handleField is false f.i. when writing a table with Settings.UseArrayContainer = false
                if (handleField)
                {
                    AddParentName(fieldShortName, idx, isContainerArray);
                }
            }
            if (dataField != null)
            {
                // A data field with a zero answer status writes nothing and leaves its ancestors
                // unopened.
                if (dataField.Value.AnswerStatus != 0)
                {
                    WriteMissingFieldNames(writer);
                    StartField(writer, fieldShortName, idx);

                    switch (dataField.Value.AnswerStatus)
                    {
                        // Properties go first because attributes must be written before the value
                        // text.
                        case AnswerStatus.Response:
                            WriteFieldProperties(writer, dataField);
                            WriteDataValue(writer, dataField);
                            break;
                        // The element gets attributes only, so WriteEndElement makes it
                        // self-closing, which is how ReadField recognises a special answer.
                        case AnswerStatus.SpecialAnswer:
                            writer.WriteAttributeString(xmlNil, xmlTrue);
                            writer.WriteAttributeString(xmlStatus, dataField.Value.SpecialAnswer.ToLowerInvariant()); //"Empty"/"Refusal"/"DontKnow"/"Set"
                            WriteFieldProperties(writer, dataField);
                            break;
                    }
                    writer.WriteEndElement();
                }
            }
            else
            {
                // Recurses into the children, then pops only an entry that was pushed above, as
                // handleField records.
                WriteFields(writer, field);
                if (handleField)
                {
                    RemoveParentName(writer);
                }
            }
        }

        /// <summary>
        /// Reads back what WriteFieldProperties writes: each data-kind property from the attribute
        /// named after it, a set from the attributes "P_0", "P_1", ... A property with no
        /// attribute keeps its value.
        /// </summary>
        private void ReadFieldProperties(XmlReader reader, IDataField dataField)
        {
            // Called from ReadField outside its try block, so a parse error here reaches the
            // caller even when ImportExceptionHandler is set.
            if (dataField == null) return;
            foreach (var fieldProp in dataField.FieldProperties)
            {
                // Only persistent properties are read, the same ones WriteFieldProperties writes.
                if (fieldProp.Definition.DataKind != FieldPropertyDataKind.Persistent) continue;
                IDataValue value = fieldProp.Value;
                if (value.DataType == DataType.Set)
                {
                    var setType = Datamodel.GetType(fieldProp.Definition.TypeName) as ISetType;
                    var memberType = Datamodel.GetType(setType.MemberType) as IEnumerationType;
                    List<int> codes = new List<int>();
                    string member;
                    // Indices are read until the first missing one: with Colors_0 and Colors_1
                    // present and Colors_2 absent, two codes are read, and any member after a gap
                    // is not reached.
                    for (int i = 0; (member = reader.GetAttribute(string.Format("{0}_{1}", fieldProp.Name, i.ToString()))) != null; i++)
                    {
                        codes.Add(ReadEnumCode(memberType, member));
                    }
                    if (codes.Count > 0)
                    {
                        (value as IDataValue<int[]>).Value = codes.ToArray();
                    }
                    continue;
                }
                string text = reader.GetAttribute(fieldProp.Name);
                if (text == null) continue;
                switch (value.DataType)
                {
                    case DataType.String:
                    case DataType.Classification:
                        (value as IDataValue<string>).Value = text;
                        break;
                    case DataType.Integer:
                    // Parsed with the invariant culture, which matches the "." separator
                    // PropertyValueAsString writes for Real.
                    case DataType.Real:
                        (value as IDataValue<decimal>).Value = decimal.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case DataType.Enumeration:
                        (value as IDataValue<int>).Value = ReadEnumCode(Datamodel.GetType(fieldProp.Definition.TypeName) as IEnumerationType, text);
                        break;
                    // These formats match the ones PropertyValueAsString writes.
                    case DataType.Date:
                        (value as IDataValue<DateTime>).Value = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        break;
                    case DataType.Time:
                        (value as IDataValue<DateTime>).Value = DateTime.ParseExact(text, "HH:mm:ss", CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        /// <summary>
        /// A category name or a numeric code, as ReadEnumValue reads them.
        /// </summary>
        private static int ReadEnumCode(IEnumerationType enumType, string code)
        {
            int idx = enumType.Categories.IndexOf(code);
            // Text that is neither a category name nor a number makes int.Parse throw
            // FormatException.
            return idx >= 0 ? enumType.Categories[idx].Code : int.Parse(code);
        }

        /// <summary>
        /// Writes as attributes only those persistent properties whose status is a response; all
        /// others are left out, so ReadFieldProperties keeps their current values.
        /// </summary>
        private void WriteFieldProperties(XmlWriter writer, IDataField dataField)
        {
            if (dataField == null) return;
            foreach (var fieldProp in dataField.FieldProperties)
            {
                if (fieldProp.Definition.DataKind == FieldPropertyDataKind.Persistent
                    && fieldProp.Value.AnswerStatus == AnswerStatus.Response)
                {
                    IList<string> propValues = PropertyValueAsString(fieldProp, fieldProp.Value);
                    // A single value uses the property name; a set spreads its members over
                    // Name_0, Name_1 and so on, and an empty set writes no attribute.
                    if (fieldProp.Definition.TypeName.TypeStructure != TypeStructure.Set)
                    {
                        writer.WriteAttributeString(fieldProp.Name, propValues[0]);
                    }
                    else
                    {
                        for (int i = 0; i < propValues.Count; i++)
                        {
                            writer.WriteAttributeString(string.Format("{0}_{1}", fieldProp.Name, i.ToString()), propValues[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the same choice as WriteEnumValue but returns text; a code with no category gives
        /// an empty string.
        /// </summary>
        private string GetEnumValueAsString(IEnumerationType enumType, int code)
        {
            string result = string.Empty;
            if (Settings.UseNumberOnEnums)
            {
                result = code.ToString();
            }
            else
            {
                int idx = enumType.Categories.IndexOf(code);
                if (idx >= 0)
                {
                    result = enumType.Categories[idx].Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one string per value, and more than one only for a set.
        /// </summary>
        private List<string> PropertyValueAsString(IFieldProperty fieldProp, IDataValue value)
        {
            List<string> result = new List<string>();
            switch (value.DataType)
            {
                case DataType.String:
                case DataType.Classification:
                    result.Add((value as IDataValue<string>).Value);
                    break;
                case DataType.Integer:
                    result.Add((value as IDataValue<decimal>).Value.ToString());
                    break;
                // Real forces "." as decimal separator, so 3.5 always becomes "3.5" and invariant
                // parsing reads it back.
                case DataType.Real:
                    NumberFormatInfo f = new NumberFormatInfo();
                    f.NumberDecimalSeparator = ".";
                    result.Add((value as IDataValue<decimal>).Value.ToString(f));
                    break;
                case DataType.Enumeration:
                    var enumType = Datamodel.GetType(fieldProp.Definition.TypeName) as IEnumerationType;
                    result.Add(GetEnumValueAsString(enumType, (value as IDataValue<int>).Value));
                    break;
                case DataType.Set:
                    var setType = Datamodel.GetType(fieldProp.Definition.TypeName) as ISetType;
                    enumType = Datamodel.GetType(setType.MemberType) as IEnumerationType;
                    foreach (var code in (value as IDataValue<int[]>).Value)
                    {
                        result.Add(GetEnumValueAsString(enumType, code));
                    }
                    break;
                case DataType.Date:
                    result.Add((value as IDataValue<DateTime>).Value.ToString("yyyy-MM-dd"));
                    break;
                case DataType.Time:
                    result.Add((value as IDataValue<DateTime>).Value.ToString("HH:mm:ss"));
                    break;
            }
            return result;
        }
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Set by the caller for each form; used only to build the 1-based RowNumber in error
        /// reports.
        /// </summary>
        public int FormID
        {
            get
            {
                return _formID;
            }
            set
            {
                _formID = value;
            }
        }

        public Settings Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// Replacing the record also changes Datamodel, which is read from it.
        /// </summary>
        public IHierarchicalRecord DataRecord
        {
            get
            {
                return _dataRecord;
            }
            set
            {
                _dataRecord = value;
            }
        }
        /// <summary>
        /// When null, read errors are rethrown; when set, it receives each error with its
        /// ErrorFieldInfo, and the GoOn value it leaves there decides whether reading continues.
        /// </summary>
        public Action<Exception, ErrorFieldInfo> ImportExceptionHandler { get; set; }
        internal IPreparedDatamodel Datamodel
        {
            get
            {
                return DataRecord.DataModel;
            }
        }
        #endregion
        /// <summary>
        /// ReadXml does not reset this, so once a handler has stopped an import, later ReadXml
        /// calls read no fields until it is set back to true.
        /// </summary>
        internal bool GoOnReading
        {
            get
            {
                return _goOnReading;
            }
            set
            {
                _goOnReading = value;
            }
        }
    }
}
