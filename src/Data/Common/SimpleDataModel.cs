/*
 * Turns a prepared data model into a flat, string-based model (name, keys, leaf fields) and writes
 * that model back out as DATAMODEL source text. Convert2SimpleModel copies each key with its kind
 * mapped to an index-type string. It then walks the data record built for the model, descending
 * into blocks and arrays, and records each leaf data field with a type name mapped from its type
 * structure. GetDataModelSourceCode writes a PRIMARY section, then a SECONDARY section, then a
 * FIELDS section from those two lists, in list order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

using PritaNor.Blaise.Data.Provider;

namespace PritaNor.Blaise.Data.Common
{
    internal class SimpleDataModel : DefinitionBase
    {
        #region Private fields

        private string _description;
        /// <summary>
        /// Both lists are created with the object, so they are never null. The properties hand out
        /// these same lists, and Convert2SimpleModel fills them through those properties.
        /// </summary>
        private List<FieldDefinition> _fieldDefinitions = new List<FieldDefinition>();
        private List<KeyDefinition> _keyDefinitions = new List<KeyDefinition>();

        #endregion Private fields

        #region Internal properties

        internal string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Linear scan that ignores case. If names repeat, the first match wins. A name that
        /// matches nothing returns null.
        /// </summary>
        internal FieldDefinition GetFieldDefinitionByName(string name)
        {
            foreach (FieldDefinition fieldDefinition in _fieldDefinitions)
            {
                if (string.Compare(fieldDefinition.Name, name, true) == 0)
                    return fieldDefinition;
            }
            return null;
        }

        /// <summary>
        /// Counts up from -1, so the first field gives 0. A name that matches no field, or an empty
        /// list, returns -1. The match ignores case, as in GetFieldDefinitionByName.
        /// </summary>
        internal int GetFieldIndex(string name)
        {
            int retVal = -1;

            foreach (FieldDefinition fieldDefinition in _fieldDefinitions)
            {
                retVal++;

                if (string.Compare(fieldDefinition.Name, name, true) == 0)
                    return retVal;
            }
            return -1;
        }

        internal List<FieldDefinition> FieldDefinitions
        {
            get { return _fieldDefinitions; }
        }

        internal List<KeyDefinition> KeyDefinitions
        {
            get { return _keyDefinitions; }
        }

        #endregion Internal properties

        #region Internal methods

        /// <summary>
        /// The first line is "DATAMODEL" plus the name. A non-empty description is added in double
        /// quotes on the same line, so name Survey with description Test gives DATAMODEL Survey
        /// "Test". A blank line always follows.
        /// </summary>
        internal string GetDataModelSourceCode()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("DATAMODEL {0}", this.Name));
            if (!string.IsNullOrEmpty(_description))
            {
                sb.AppendLine(string.Format(" \"{0}\"", _description));
            }
            else
            {
                sb.AppendLine();
            }
            sb.AppendLine();

            // Primary
            bool WritePrimarySection = false;

            // Every key whose IndexType equals PRIMARY, ignoring case, writes its own PRIMARY
            // header and a tab-indented field list. Two primary keys would therefore give two
            // headers. A primary key with no fields still writes its header and a line holding
            // only a tab.
            foreach (KeyDefinition keyDefinition in _keyDefinitions)
            {
                if (string.Compare(keyDefinition.IndexType, "PRIMARY", true) == 0)
                {
                    // Primary section
                    WritePrimarySection = true;

                    sb.AppendLine("PRIMARY");
                    sb.Append("\t");

                    FieldDefinition key = null;
                    int fieldCount = keyDefinition.FieldDefinitions.Count;

                    for (int i = 0; i < fieldCount; i++)
                    {
                        key = keyDefinition.FieldDefinitions[i];
                        sb.Append(key.Name);
                        if (i < fieldCount - 1)
                            sb.Append(", ");
                    }
                    sb.AppendLine();
                }
            }
            // The blank line that closes the section is written only if at least one primary key
            // was written.
            if (WritePrimarySection)
                sb.AppendLine();

            // Secondary
            bool WriteSecondarySection = false;

            // Every key that is not PRIMARY lands here, including SECONDARY and TRIGRAM keys and
            // any other IndexType value.
            foreach (KeyDefinition keyDefinition in _keyDefinitions)
            {
                if (string.Compare(keyDefinition.IndexType, "PRIMARY", true) != 0)
                {
                    int fieldCount = keyDefinition.FieldDefinitions.Count;

                    // The SECONDARY header is written once, just before the first non-primary key
                    // that has fields. Keys with no fields are skipped, so if every such key is
                    // empty the whole section is left out.
                    if ((!WriteSecondarySection) && (fieldCount > 0))
                    {
                        sb.AppendLine("SECONDARY");
                        WriteSecondarySection = true;
                    }

                    if (fieldCount > 0)
                    {
                        // A trigram key named Idx over fields A and B is written as a tab followed
                        // by "Idx = A, B (TRIGRAM)". A plain secondary key gets the same line
                        // without the suffix.
                        sb.Append(string.Format("\t{0} = ", keyDefinition.Name));
                        FieldDefinition key = null;

                        for (int i = 0; i < fieldCount; i++)
                        {
                            key = keyDefinition.FieldDefinitions[i];
                            sb.Append(key.Name);
                            if (i < fieldCount - 1)
                                sb.Append(", ");
                        }
                        if (string.Compare(keyDefinition.IndexType, "TRIGRAM", true) == 0)
                            sb.Append(" (TRIGRAM)");

                        sb.AppendLine();
                    }
                }
            }
            if (WriteSecondarySection)
                sb.AppendLine();

            // Fields
            sb.AppendLine("FIELDS");

            foreach (FieldDefinition fieldDefinition in _fieldDefinitions)
            {
                sb.Append("\t");
                sb.Append(fieldDefinition.Name);
                sb.Append(string.Format(": {0}", fieldDefinition.DataType));
                // A field is marked ", empty" only when IsNullable equals YES, ignoring case. Any
                // other value, including null, ends the line without it.
                if (string.Compare(fieldDefinition.IsNullable, "YES", true) == 0)
                    sb.AppendLine(", empty");
                else
                    sb.AppendLine();
            }
            sb.AppendLine();
            sb.AppendLine("ENDMODEL.");

            return sb.ToString();
        }

        /// <summary>
        /// Classification, Enumeration and Boolean all become "string", and DeltaDate becomes
        /// "integer". Array, Set and any other structure leave the type null. string.Format turns
        /// that null into an empty string, so such a field is written with nothing after the colon.
        /// The field keeps the data field's full name.
        /// </summary>
        private static void AddField2Model(SimpleDataModel simpleModel, IDataField dataField)
        {
            IFieldInformation fieldInformation = dataField.Definition;
            string fieldType = null;

            switch (fieldInformation.TypeName.TypeStructure)
            {
                case TypeStructure.Integer:
                    fieldType = "integer";
                    break;
                case TypeStructure.String:
                    fieldType = "string";
                    break;
                case TypeStructure.Date:
                    fieldType = "datetype";
                    break;
                case TypeStructure.Classification:
                    fieldType = "string";
                    break;
                case TypeStructure.DeltaDate:
                    fieldType = "integer";
                    break;
                case TypeStructure.Real:
                    fieldType = "real";
                    break;
                case TypeStructure.Enumeration:
                    fieldType = "string";
                    break;
                case TypeStructure.Boolean:
                    fieldType = "string";
                    break;
                case TypeStructure.Time:
                    fieldType = "timetype";
                    break;
                case TypeStructure.Array:
                case TypeStructure.Set:
                default:
                    break;
            }

            FieldDefinition fieldDef = new FieldDefinition();
            fieldDef.DataType = fieldType;
            fieldDef.Name = dataField.FullName;

            simpleModel.FieldDefinitions.Add(fieldDef);
        }

        internal static SimpleDataModel Convert2SimpleModel(IPreparedDatamodel preparedDataModel)
        {
            // Conversion cannot start without a model. The exception is thrown before any object
            // is built.
            if (preparedDataModel == null)
                throw new ArgumentNullException("PreparedDataModel must be assigned in order to convert to a SimpleDataModel");

            SimpleDataModel retVal = new SimpleDataModel();
            retVal.Name = (preparedDataModel as IBasePreparedMetaEntity).Name;

            // Keys
            foreach (IKeyDefinition keyDefinition in preparedDataModel.Keys)
            {
                KeyDefinition newKeyDefinition = new KeyDefinition();
                newKeyDefinition.Name = keyDefinition.Name;

                // A key kind outside the three listed cases is not matched, so IndexType is not
                // assigned here. TRIGRAM keys are later written in the SECONDARY section with a
                // (TRIGRAM) suffix.
                switch (keyDefinition.Kind)
                {
                    case KeyKind.Primary:
                        newKeyDefinition.IndexType = "PRIMARY";
                        break;
                    case KeyKind.Secondary:
                        newKeyDefinition.IndexType = "SECONDARY";
                        break;
                    case KeyKind.Trigram:
                        newKeyDefinition.IndexType = "TRIGRAM";
                        break;
                }

                // Key fields only carry the text of each name expression. Their DataType is never
                // set, and they are separate objects from the entries in FieldDefinitions.
                foreach (INameExpression key in keyDefinition.Fields)
                {
                    FieldDefinition field = new FieldDefinition();
                    field.Name = key.ToString();
                    newKeyDefinition.FieldDefinitions.Add(field);
                }

                retVal.KeyDefinitions.Add(newKeyDefinition);
            }

            // Fields
            foreach (IDataField data in CreateDataFieldsFromDataRecord(DataFactory.GetDataRecord(preparedDataModel)))
            {
                AddField2Model(retVal, data);
            }

            return retVal;
        }

        #region Collecting the data fields of a data record

        /// <summary>
        /// Collection starts from the record's top-level fields. The recursive overloads then
        /// append every leaf data field to one shared list.
        /// </summary>
        private static List<IDataField> CreateDataFieldsFromDataRecord(IDataRecord dataRecord)
        {
            List<IDataField> dataFields = new List<IDataField>();
            AddDataFieldsToList(dataRecord.Fields, ref dataFields);

            return dataFields;
        }

        private static void AddDataFieldsToList(IEnumerable<IField> fields, ref List<IDataField> dataFields)
        {
            foreach (IField field in fields)
            {
                AddDataFieldsToList(field, ref dataFields);
            }
        }

        /// <summary>
        /// Only fields whose definition kind is DataField are looked at. Anything else is skipped,
        /// along with everything beneath it. A block's fields and an array's elements are visited
        /// through the same check, so nesting is flattened to its leaf data fields. A field of that
        /// kind that is none of the three handled shapes adds nothing.
        /// </summary>
        private static void AddDataFieldsToList(IField field, ref List<IDataField> dataFields)
        {
            if (field.Definition.FieldKind == FieldKind.DataField)
            {
                if (field is IDataField)
                    dataFields.Add(field as IDataField);
                else if (field is IBlockField)
                    AddDataFieldsToList(((field as IBlockField).Fields), ref dataFields);
                else if (field is IArrayField)
                    foreach (IField fld in (field as IArrayField))
                        AddDataFieldsToList(fld, ref dataFields);
            }
        }

        #endregion
        #endregion Internal methods
    }
}
