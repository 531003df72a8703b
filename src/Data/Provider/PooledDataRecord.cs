using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;

using IO = System.IO;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Specialized class derived from IDataRecord
    /// </summary>
    public class PooledDataRecord : IDataRecord, IXmlSerializable
    { 
        private IDataRecord _internalDataRecord;
        private Pool<IDataRecord> _pool;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pool"></param>
        /// <param name="dataModel"></param>
        public PooledDataRecord(Pool<IDataRecord> pool, IPreparedDatamodel dataModel)
        {
            // The data model is not checked here; it is passed as is to the factory that builds
            // the inner record.
            if (pool == null) throw new ArgumentNullException("pool");

            _pool = pool;
            // Every member below forwards to this inner record, so after a Dispose on a disposed
            // pool they fail with a null reference.
            _internalDataRecord = DataFactory.GetDataRecord(dataModel);
        }

        /// <summary>
        /// Gets the internal data record
        /// </summary>
        public IDataRecord InternalDataRecord
        {
            get
            {
                return _internalDataRecord;
            }
        }

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
        {
            // Releasing to a live pool keeps the inner record and its data; callers that need an
            // empty record on reuse must call Clear or ClearData.
            if (_pool.IsDisposed)
            {
                _internalDataRecord = null;
            }
            else
            {
                _pool.Release(this);
            }
        }

        #region IDataRecord Members

        #region IHierarchicalRecord
        /// <summary>
        /// Gets a field with the Id provided
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IField GetFieldByID(string id)
        {
            // The inner record is cast with as, so a record that is not an IHierarchicalRecord
            // gives a null reference here rather than an invalid cast error.
            return (_internalDataRecord as IHierarchicalRecord).GetFieldByID(id);
        }
        #endregion

        #region IHierarchicalRecord
        /// <summary>
        /// Gets a check with the Id provided
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ICheck GetCheckByID(string id)
        {
            // Same cast as GetFieldByID: fails with a null reference when the inner record is not
            // hierarchical.
            return (_internalDataRecord as IHierarchicalRecord).GetCheckByID(id);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets the fields collection
        /// </summary>
        public IFieldCollection Fields
        {
            get
            {
                return _internalDataRecord.Fields;
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets the checks collection
        /// </summary>
        public ICheckCollection Checks
        {
            get
            {
                return _internalDataRecord.Checks;
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets a field with the name provided
        /// </summary>
        /// <param name="name"></param>
        /// <returns>null if not found</returns>
        public IField GetField(string name)
        {
            // Returns null when no field has this name, as the inner record does.
            return _internalDataRecord.GetField(name);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets a check with the name provided
        /// </summary>
        /// <param name="name"></param>
        /// <returns>null if not found</returns>
        public ICheck GetCheck(string name)
        {
            return _internalDataRecord.GetCheck(name);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets the resulting validation status of all the data in all the fields 
        /// </summary>
        public ValidationStatus ValidationStatus
        {
            get
            {
                return _internalDataRecord.ValidationStatus;
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets and sets the data stream in non-compressed format
        /// </summary>
        public string DataStream
        {
            get
            {
                return _internalDataRecord.DataStream;
            }
            set
            {
                // The value goes straight to the inner record; this wrapper keeps no copy of the
                // stream.
                _internalDataRecord.DataStream = value;
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Clears the data in this data record
        /// </summary>
        public void Clear()
        {
            _internalDataRecord.Clear();
        }
        #endregion

        #region IDataRecord
        ///<summary>
        /// Clears the data in this data record
        ///</summary>
        public void ClearData()
        {
            _internalDataRecord.ClearData();
        }
        #endregion
        
        #region IDataRecord
        /// <summary>
        /// Assigns from the specified record
        /// </summary>
        /// <param name="storedRecord"></param>
        public void Assign(IStoredRecord storedRecord)
        {
            // All Assign overloads pick the matching overload on the inner record by the static
            // argument type.
            _internalDataRecord.Assign(storedRecord);
        }
        #endregion
        
        #region IDataRecord
        /// <summary>
        /// Assigns from the specified record
        /// </summary>
        /// <param name="dataRecord"></param>
        public void Assign(IDataRecord dataRecord)
        {
            _internalDataRecord.Assign(dataRecord);
        }
        #endregion
        
        #region IDataRecord
        /// <summary>
        /// Assigns from the specified record
        /// </summary>
        /// <param name="dataRecord"></param>
        public void Assign(IUpdateRecord dataRecord)
        {
            _internalDataRecord.Assign(dataRecord);
        }
        #endregion
        
        #region IDataRecord
        /// <summary>
        /// Assigns field data from the specified collection to this record overwriting the fields in the record
        /// </summary>
        /// <param name="data"></param>
        public void Assign(IEnumerable<IFieldData> data)
        {
            _internalDataRecord.Assign(data);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets the prepared datamodel
        /// </summary>
        public IPreparedDatamodel DataModel
        {
            get
            {
                return _internalDataRecord.DataModel;
            }
        }
        #endregion

        #region IHierarchicalRecord
        /// <summary>
        /// Gets the the collection of key fields in this datarecord
        /// </summary>
        public IKeyCollection Keys
        {
            get
            {
                return _internalDataRecord.Keys;
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Writes the contents of a db as XmlRecordEditStatement
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="mode"></param>
        public void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
        {
            // This overload takes a write mode and comes from IDataRecord; the parameterless
            // WriteXml further down is the IXmlSerializable one.
            _internalDataRecord.WriteXml(writer, mode);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Reads the content of the data record from the specified input stream
        /// </summary>
        /// <param name="sourceStream"></param>
        public void ReadCompressedData(IO.Stream sourceStream)
        {
            // The stream position and ownership stay with the caller; this wrapper neither opens
            // nor closes the stream.
            _internalDataRecord.ReadCompressedData(sourceStream);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Writes the content of the data record to the specified target stream
        /// </summary>
        /// <param name="targetStream"></param>
        public void WriteCompressedData(IO.Stream targetStream)
        {
            _internalDataRecord.WriteCompressedData(targetStream);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets or sets the form status, as set by the interviewer / specific manipulation of the data record
        /// </summary>
        public FormStatus FormStatus
        {
            get
            {
                return _internalDataRecord.FormStatus;
            }
            set
            {
                _internalDataRecord.FormStatus = value;
            }
        }
        #endregion

        #region IXmlSerializable
        /// <summary>
        /// Gets the schema
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // A hard cast, so a record that does not implement IXmlSerializable throws an invalid
            // cast here, unlike the as casts above.
            return ((IXmlSerializable)_internalDataRecord).GetSchema();
        }
        #endregion

        #region IXmlSerializable
        ///<summary>
        /// Reads an data record in XmlDataRecord format
        ///</summary>
        ///<param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            ((IXmlSerializable)_internalDataRecord).ReadXml(reader);
        }
        #endregion

        #region IXmlSerializable
        /// <summary>
        /// Writes the contents of a db as an XmlRecordCreateStatement
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            ((IXmlSerializable)_internalDataRecord).WriteXml(writer);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Executes all rules that may have results by changing the internal state of the datarecord, but are dependent on the data only
        /// </summary>
        public void ExecuteRules()
        {
            // Unlike GetFieldByID, a record that is not hierarchical is skipped here, so running
            // rules on it does nothing.
            IHierarchicalRecord stdRecord = this._internalDataRecord as IHierarchicalRecord;
            if (stdRecord != null)
            {
                stdRecord.ExecuteRules();
            }
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets a reference to a field, based on a dotted key. Don't forget to index the specified fieldname with the correct index(es).
        /// </summary>
        /// <param name="name"></param>
        /// <param name="field"></param>
        /// <returns>doesnt cause an exception, returns false instead</returns>
        public bool TryGetField(string name, out IField field)
        {
            // A missing field is reported through the false return, with field set by the inner
            // record, instead of through an exception.
            return _internalDataRecord.TryGetField(name, out field);
        }
        #endregion

        #region IDataRecord
        /// <summary>
        /// Gets or sets the datamodel active modename
        /// </summary>
        public string ActiveMode
        {
            get
            {
                return _internalDataRecord.ActiveMode;
            }
            set
            {
                // The mode name is passed on unchecked; any check is up to the inner record.
                _internalDataRecord.ActiveMode = value;
            }
        }
        #endregion

        #region IDataRecord
		/// <summary>
		/// Gets the datamodelinstance
		/// </summary>
		public IPreparedDatamodel DatamodelInstance
		{
			get
			{
				return _internalDataRecord.DatamodelInstance;
			}
		}
        #endregion

        #endregion
    }
}
