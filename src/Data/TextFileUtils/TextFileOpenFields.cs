/*
 * Indexes open fields by record identifier, creating each record's group on its first Add and
 * passing the field on to that group. Identifiers match without regard to case. Both lookups
 * return null when nothing was added for the record.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    internal class TextFileOpenFields : ITextFileOpenFields
    {
        Dictionary<string, RecordOpenFields> _recordOpenFields;

        internal TextFileOpenFields()
        {
            _recordOpenFields = new Dictionary<string, RecordOpenFields>(StringComparer.OrdinalIgnoreCase);
        }

        internal void Add(string recordID, string fieldName, string fieldValue)
        {
            RecordOpenFields recordOpenFields = null;
            // The first field for an identifier creates its RecordOpenFields, and later fields
            // reuse it.
            if (!_recordOpenFields.TryGetValue(recordID, out recordOpenFields))
            {
                recordOpenFields = new RecordOpenFields(recordID);
                _recordOpenFields.Add(recordID, recordOpenFields);
            }

            recordOpenFields.Add(fieldName, fieldValue);
        }


        #region ITextFileOpenFields Members

        public IRecordOpenFields GetRecordOpenFields(string primaryKeyValue)
        {
            RecordOpenFields recordOpenFields = null;
            _recordOpenFields.TryGetValue(primaryKeyValue, out recordOpenFields);

            return recordOpenFields;
        }

        public IRecordOpenFields GetRecordOpenFields(int formID)
        {
            RecordOpenFields recordOpenFields = null;
            // A form number such as 42 is looked up as the key "42", so it only finds records
            // added under that exact string.
            _recordOpenFields.TryGetValue(formID.ToString(), out recordOpenFields);

            return recordOpenFields;
        }
        #endregion
    }
}
