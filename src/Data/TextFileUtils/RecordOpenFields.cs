/*
 * Collects the open fields of one record, keyed by field name, so they can be looked up one at a
 * time or enumerated. GetOpenField yields null when a name is absent, and enumeration walks the
 * stored field objects in no guaranteed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    internal class RecordOpenFields : IEnumerable<IOpenField>, IRecordOpenFields
    {
        string          _recordID;
        Dictionary<string, IOpenField> _openFields;

        internal RecordOpenFields(string recordID)
        {
            _recordID   = recordID;
            // Ordinal case-insensitive keys make differently cased names one field.
            _openFields = new Dictionary<string, IOpenField>(StringComparer.OrdinalIgnoreCase);
        }

        internal void Add(string fieldName, string fieldValue)
        {
            // A repeated name keeps its first value, and this guard avoids the exception
            // Dictionary.Add throws on a duplicate key.
            if (!_openFields.ContainsKey(fieldName))
            {
                OpenField field = new OpenField() { FieldName = fieldName, Value = fieldValue };
                _openFields.Add(fieldName, field);
            }
        }

	#region IRecordOpenFields Members

        public string RecordID
        {
            get { return _recordID; }
        }

        public IOpenField GetOpenField(string fieldName)
        {
            IOpenField field = null;
            _openFields.TryGetValue(fieldName, out field);

            return field;
        }
	#endregion

	#region IEnumerable<IOpenField> Members

        public IEnumerator<IOpenField> GetEnumerator()
        {
            return _openFields.Values.GetEnumerator();
        }
	#endregion

	#region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _openFields.Values.GetEnumerator();
        }
	#endregion
    }
}
