/*
 * Wraps an existing IDataRecord and presents it through IStoredRecord by passing field, check,
 * assignment, data-stream and compressed read and write calls to the record given at construction.
 * FormID is the only value held here: it is set internally and read back unchanged. The base-class
 * lookups and the explicit interface members both use the same wrapped record, so both views read
 * the same underlying data.
 */
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.Provider
{
    internal class StoredRecord : DataRecord, IStoredRecord
    {
        int _formID;
        IDataRecord _dataRecord = null;

        internal StoredRecord(IDataRecord dataRecord)
        {
            this._dataRecord = dataRecord;
        }

        public void Assign(IUpdateRecord updateRecord)
        {
            this._dataRecord.Assign(updateRecord);
        }

        public int FormID { get { return this._formID; } internal set { this._formID = value; } }
        /// <summary>
        /// The class-level status is always NotChecked, whereas the IStoredRecord view below
        /// reports the wrapped record's own ValidationStatus.
        /// </summary>
        public override ValidationStatus ValidationStatus { get { return ValidationStatus.NotChecked; } }

        /// <summary>
        /// Each read builds a new converting enumerable over the wrapped record's data fields.
        /// </summary>
        IEnumerable<IFieldData> IStoredRecord.Fields { get { return new EnumerableConvertor<IDataField, IFieldData>(this._dataRecord.Fields.GetDataFields()); } }

        IFieldData IStoredRecord.GetField(string name)
        {
            // The as cast gives null instead of throwing when the wrapped field does not implement
            // IFieldData.
            return this._dataRecord.GetField(name) as IFieldData;
        }

        protected internal override IField GetField(string name, bool createwithoutmeta, bool mustExist)
        {
            if (mustExist)
            {
                return this._dataRecord.GetField(name);
            }

            // When the field need not exist, TryGetField's out value is returned as it is, so a
            // missing name does not go through the strict lookup above.
            IField field;
            this._dataRecord.TryGetField(name, out field);
            return field;
        }

        public override ICheck GetCheck(string name)
        {
            return this._dataRecord.GetCheck(name);
        }

        IEnumerable<ICheckData> IStoredRecord.Checks { get { return new EnumerableConvertor<IBaseCheck, ICheckData>(this._dataRecord.Checks.GetBaseChecks()); } }

        ICheckData IStoredRecord.GetCheck(string name)
        {
            return this._dataRecord.GetCheck(name) as ICheckData;
        }

        int IStoredRecord.FormID { get { return this._formID; } }

        ValidationStatus IStoredRecord.ValidationStatus { get { return this._dataRecord.ValidationStatus; } }

        string IStoredRecord.Status { get { return this._dataRecord.FormStatus.ToString(); } }

        string IStoredRecord.DataStream { get { return this._dataRecord.DataStream; } set { this._dataRecord.DataStream = value; } }

        void IStoredRecord.ReadCompressedData(Stream sourceStream)
        {
            this._dataRecord.ReadCompressedData(sourceStream);
        }

        void IStoredRecord.WriteCompressedData(Stream targetStream)
        {
            this._dataRecord.WriteCompressedData(targetStream);
        }
    }
}
