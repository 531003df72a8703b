/*
 * Holds the state of one external data lookup for a data block: it opens a data file through the
 * data service, finds a record by primary key, copies that record's fields into a hierarchical
 * record built from the used datamodel, and saves and restores its state as XML. Open splits the
 * file name from an optional record filter and sends an open action only when no open has been
 * tried yet or the file name has changed. Search tries the record already in memory, then a cache,
 * then a read action through the data service, and caches what the service returns. Read must
 * follow a successful Search; it copies the found fields into DataRecord and marks the data source
 * as Read. SetLookupRecord fills the record from lookup data instead, and AssignReturnField copies
 * that lookup's return field into a target field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using BaseEngine = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using ILookupInformation = PritaNor.Blaise.Data.Shared.ILookupInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.Values;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;
using PritaNor.Blaise.Data.DataStructure.DataRecordItems;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Both Result and DataSource carry over between calls, so the order Open, Search, Read
    /// matters.
    /// </summary>
    class External : NamedDataObject, IXmlSerializable, IHasHierarchicalDataRecord
    {
        const string xmlElementName = "External";
        const string xmlName = "Name";
        const string xmlResult = "Result";
        const string xmlOpenResult = "OpenResult";
        const string xmlDataFileName = "DataFileName";
        const string xmlRecordFilter = "RecordFilter";
        const string xmlDataSource = "DataSource";
        const string xmlTargetLookupFieldName = "TargetLookupFieldName";
        /// <summary>
        /// Result codes: 0 means success and -1 means failure; Open can also copy the open result
        /// straight into Result.
        /// </summary>
        const int resultOK = 0;
        const int resultFailed = -1;
        /// <summary>
        /// Records where the data in _record came from: None, Read (set by Read) or Lookup (set by
        /// SetLookupRecord); IsCurrentKey and AssignReturnField depend on it.
        /// </summary>
        DataSource _dataSource = DataStructure.DataSource.None;
        IExternalDefinition _definition;
        DataBlock _block;
        IEnumerable<BaseEngine.FieldData> _readFields;
        /// <summary>
        /// Starts as failed, so Read does nothing until a Search or Open succeeds.
        /// </summary>
        int _result = resultFailed;
        /// <summary>
        /// Null until the first open attempt; after that it keeps the outcome so that Open does not
        /// resend the action for the same file.
        /// </summary>
        int? _openResult;
        /// <summary>
        /// The file name last sent to the open action, compared case-insensitively in Open.
        /// </summary>
        string _openedFileName;
        IHierarchicalRecord _record;
        /// <summary>
        /// Set by Open and restored from XML; when empty, DataFileName falls back to the
        /// definition's file name.
        /// </summary>
        string _dataFileName;
        string _recordFilter;
        LookupInformation _lookupInformation;
        /// <summary>
        /// Set by Search when the requested key equals the key of the record already loaded, so
        /// that Read keeps that record instead of copying fields.
        /// </summary>
        bool _isRecordInMemory;
        /// <summary>
        /// The name of the field that started the last lookup; AssignReturnField only writes to
        /// that field.
        /// </summary>
        string _targetLookupFieldName;

        internal External(IExternalDefinition definition, DataBlock block)
            : base()
        {
            _definition = definition;
            _block = block;
        }
        
        /// <summary>
        /// Resets the state kept per check so that a new round of Open/Search/Read starts from
        /// failure. Data loaded by Read is cleared and the source goes back to None, but lookup
        /// data and the open result are kept, so the same file is not opened again.
        /// </summary>
        internal void InitCheck()
        {
            _dataFileName = null;
            _recordFilter = null;
            _result = resultFailed;
            _isRecordInMemory = false;
            if (_dataSource == DataStructure.DataSource.Read)
            {
                _dataSource = DataStructure.DataSource.None;
                if (_record != null)
                {
                    ((IDataRecord)_record).ClearData();
                }
            }
        }

        public IExternalDefinition Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// Returns the file name set by Open (the part before any '|') if there is one, otherwise
        /// the file name from the definition.
        /// </summary>
        public string DataFileName
        {
            get
            {
                if (!string.IsNullOrEmpty(_dataFileName))
                {
                    return _dataFileName;
                }
                else
                {
                    return Definition.FileName;
                }
            }
        }

        /// <summary>
        /// Creates the record the first time it is needed, from the used datamodel and the
        /// CheckCommand data-entry behaviour, and then reuses it. Returns null while the used
        /// datamodel cannot be resolved, so callers must check for null.
        /// </summary>
        public IHierarchicalRecord DataRecord
        {
            get
            {
                if ((_record == null))
                {
                    IPreparedDatamodel usedModel = UsedDatamodel;
                    if (usedModel != null)
                    {
                        _record = new HierarchicalDataRecord(usedModel, PritaNor.Blaise.Instrument.Settings.DataEntryBehaviour.CheckCommand);
                    }
                }
                return _record;
            }
        }

        /// <summary>
        /// Returns null when there is no record or the record rejects the name with an
        /// ArgumentException, so an unknown field name does not throw.
        /// </summary>
        public IField GetField(string name)
        {
            if (DataRecord != null)
            {
                try
                {
                    return ((IDataRecord)DataRecord).GetField(name);
                }
                catch (ArgumentException)
                {
                }
            }
            return null;
        }

        internal DataBlock Block
        {
            get { return _block; }
        }

        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.External; }
        }

        public override string Key
        {
            get { return Definition.Name; }
        }

        internal IPreparedDatamodel MainDatamodel
        {
            get { return Definition.MetaEntity as IPreparedDatamodel; }
        }

        /// <summary>
        /// Resolves the used datamodel through the main datamodel's MetaEntityProvider by file
        /// name. Returns null when there is no provider or when the definition's datamodel name is
        /// not among the main model's used datamodels.
        /// </summary>
        internal IPreparedDatamodel UsedDatamodel
        {
            get
            {
                if (MainDatamodel.MetaEntityProvider != null)
                {
                    string usedModel = UsedDatamodelFileName;
                    if (!string.IsNullOrEmpty(usedModel))
                    {
                        return MainDatamodel.MetaEntityProvider.GetDatamodel(usedModel);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Looks up the definition's datamodel name in the main model's UsedDatamodels; null when
        /// the name is not listed.
        /// </summary>
        internal string UsedDatamodelFileName
        {
            get
            {
                int index = MainDatamodel.UsedDatamodels.IndexOf(Definition.DatamodelName);
                if (index >= 0)
                {
                    return MainDatamodel.UsedDatamodels[index].FileName;
                }
                return null;
            }
        }

        /// <summary>
        /// The key named "PRIMARY" in the used datamodel, or null when the model or that key is
        /// missing; Search does nothing without it.
        /// </summary>
        internal IKeyDefinition PrimaryKey
        {
            get
            {
                IPreparedDatamodel model = UsedDatamodel;
                if (model != null)
                {
                    int primeIndex = model.Keys.IndexOf("PRIMARY");
                    if (primeIndex >= 0)
                    {
                        return model.Keys[primeIndex];
                    }
                }
                return null;
            }
        }

        public ILookupInformation LookupInformation
        {
            get { return _lookupInformation; }
            // Values of any other ILookupInformation type are stored as null, which turns off
            // AssignReturnField.
            internal set
            {
                _lookupInformation = value as LookupInformation;
            }
        }

        public int Result
        {
            get { return _result; }
            private set { _result = value; }
        }

        /// <summary>
        /// Looks up a record by primary-key arguments and returns whether one was found; Result is
        /// set to match. Only data files whose extension is exactly ".bdix" are searched, and only
        /// when the arguments evaluated correctly. The lookup order is: the record already in
        /// memory, then the cache, then a read action through the data service. Any exception is
        /// caught, and Result keeps whatever value it had reached, so a failure before any success
        /// returns false.
        /// </summary>
        public bool Search(IExpressionValueCollection arguments)
        {
            Result = resultFailed;
            if (arguments.ExpressionStatus == ExpressionStatus.Correct)
            {
                string extension = Path.GetExtension(DataFileName);
                // The comparison is case-sensitive, so for example ".BDIX" does not match and the
                // search fails.
                if (extension == ".bdix")
                {
                    try
                    {
                        IKeyDefinition keyDefinition = PrimaryKey;
                        if (keyDefinition != null)
                        {
                            _isRecordInMemory = IsCurrentKey(arguments);
                            if (_isRecordInMemory)
                            {
                                Result = resultOK;
                            }
                            else
                            {
                                // This key string identifies the record in both caches and is
                                // passed to StoreReadRecord after a read through the service.
                                string keyValue = DataConvert.GetKeyValue(arguments, PrimaryKey);
                                // Dynamic externals use the cache of the owning block's data
                                // record; other externals share the single ExternalDataCache,
                                // keyed by instrument id and file.
                                if (Definition.IsDynamic)
                                {
                                    _readFields = ExternalDataCollection.GetExternalData(DataFileName, keyValue);
                                }
                                else
                                {
                                    _readFields = ExternalDataCache.Instance.GetExternalData(InstrumentId, DataFileName, keyValue);
                                }
                                if (_readFields != null)
                                {
                                    Result = resultOK;
                                }
                                else
                                {
                                    // Pairs each argument with the primary-key field at the same
                                    // position to build the key sent to the service; there must
                                    // not be more arguments than key fields.
                                    List<BaseEngine.FieldData> keys = new List<BaseEngine.FieldData>();
                                    for (int index=0; index < arguments.Count; index++)
                                    {
                                        keys.Add(DataConvert.ToFieldData(keyDefinition.Fields[index].ToString(), arguments[index], DataConvert.GetKeyValueType(index, PrimaryKey)));
                                    }
                                    ReadExternalAction action = new ReadExternalAction
                                    {
                                        DatamodelFileName = UsedDatamodelFileName,
                                        DataFileName = DataFileName,
                                        DataKey = new KeyValueKey { KeyFields = keys },
                                        State = new DataState { InstrumentId = new Guid(InstrumentId) }
                                    };
                                    IDataService dataProxy = CreateDataProxy();
                                    if (dataProxy != null)
                                    {
                                        var response = dataProxy.ExecuteDataAction(action);
                                        if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Succeeded)
                                        {
                                            _readFields = response.DataFields;
                                            if (_readFields != null)
                                            {
                                                Result = resultOK;
                                                // Only records returned by the service are stored; a
                                                // cache hit is not stored again.
                                                StoreReadRecord(keyValue);
                                            }
                                        }
                                        else
                                        {
                                            // A failed action leaves no stale fields for Read to
                                            // pick up; Result stays failed.
                                            _readFields = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message;
                    }
                }
            }
            return Result == resultOK;
        }

        /// <summary>
        /// The block record's own collection, which holds the cache for dynamic externals.
        /// </summary>
        ExternalDataCollection ExternalDataCollection
        {
            get { return Block.DataRecord.ExternalDataCollection; }
        }

        /// <summary>
        /// Writes the fields just read to the same cache that Search checks, chosen by
        /// Definition.IsDynamic, so the next Search for this key finds them without calling the
        /// service.
        /// </summary>
        void StoreReadRecord(string keyValue)
        {
            if (Definition.IsDynamic )
            {
                ExternalDataCollection.StoreExternalData(DataFileName, keyValue, _readFields);
            }
            else
            {
                ExternalDataCache.Instance.StoreExternalData(InstrumentId, DataFileName, keyValue, _readFields);
            }
        }

        /// <summary>
        /// Returns true only when a record has been loaded (source not None) and its PRIMARY key
        /// fields match the arguments one by one and in the same number. String key fields are
        /// compared, case-sensitively, with the argument formatted through
        /// DataStructure.Key.GetKeyValue for that key field's type; other fields are compared by
        /// data-value equality. Once a field differs, isIdentical stays false for the remaining
        /// fields. Example: loaded key ("NL", 12) and arguments ("NL", 12) give true; arguments
        /// ("NL") give false because the counts differ.
        /// </summary>
        private bool IsCurrentKey(IExpressionValueCollection keyValues)
        {
            if (_dataSource == DataStructure.DataSource.None || _record == null)
            {
                return false;
            }
            IDataFieldCollection keyFields = ((IDataRecord)_record).Keys[((IDataRecord)_record).Keys.IndexOf("PRIMARY")].Fields;
            bool isIdentical = keyFields.Count == keyValues.Count;
            int keyIndex = 0;
            if (isIdentical)
            {
                foreach (IDataField keyField in keyFields)
                {
                    IConvertToDataValue expValue = keyValues[keyIndex] as IConvertToDataValue;
                    // An argument that cannot give a data value makes the keys different.
                    isIdentical = isIdentical && (expValue != null);
                    if (isIdentical)
                    {
                        if (((IField)keyField).Definition.TypeName.TypeStructure == TypeStructure.String)
                        {
                            IValueType valueType = DataConvert.GetKeyValueType(keyIndex, PrimaryKey);
                            string expKeyValue = DataStructure.Key.GetKeyValue(keyValues[keyIndex], valueType);
                            isIdentical = (keyField.Value as IDataValue<string>).Value.Equals(expKeyValue);
                        }
                        else
                        {
                            isIdentical = keyField.Value.Equals(expValue.ToDataValue());
                        }
                    }
                    keyIndex++;
                }
            }
            return isIdentical;
        }

        /// <summary>
        /// Copies the lookup record's return field into targetField, only after SetLookupRecord and
        /// only when lookup information names a return field. An unknown return field name is
        /// ignored.
        /// </summary>
        public void AssignReturnField(DataField targetField)
        {
            if ((DataSource == DataStructure.DataSource.Lookup)
               && DataRecord != null
               && (LookupInformation != null)
               && !string.IsNullOrEmpty(LookupInformation.ReturnField)
               )
            {
                // When no target name was recorded, any field is accepted; otherwise only the
                // field that started the lookup receives the value.
                if (string.IsNullOrEmpty(_targetLookupFieldName) || targetField.Name.Equals(_targetLookupFieldName))
                {
                    try
                    {
                        IDataField returnField = ((IDataRecord)DataRecord).GetField(LookupInformation.ReturnField) as IDataField;
                        if (returnField != null)
                        {
                            ((IDataValueOwner)targetField).Assign(returnField.Value);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The instrument id string of the owning data model; the actions parse it as a Guid, and
        /// the FormatException that a bad value throws is caught in Search and Open.
        /// </summary>
        private string InstrumentId
        {
            get
            {
                return Block.DataRecord.DataModel.InstrumentId;
            }
        }

        /// <summary>
        /// Completes a successful Search. Unless the record was already in memory, the found fields
        /// are copied into DataRecord and then released. The source becomes Read only when that
        /// copy also succeeded.
        /// </summary>
        public void Read()
        {
            if (Result == resultOK)
            {
                if (!_isRecordInMemory)
                {
                    // CopyFields reports failure when there is no record or when any returned
                    // field has no matching field; the matching fields are still copied.
                    Result = CopyFields(_readFields);
                    _readFields = null;
                }
                if (Result == resultOK)
                {
                    DataSource = DataStructure.DataSource.Read;
                }
            }
        }

        /// <summary>
        /// Replaces the record's data with lookupData and records the target field's name for
        /// AssignReturnField. Nothing happens when lookupData is null or there is no record.
        /// </summary>
        public void SetLookupRecord(IEnumerable<IFieldData> lookupData, DataField target)
        {
            if (lookupData != null && DataRecord != null)
            {
                ((IDataRecord)DataRecord).ClearData();
                ((IDataRecord)DataRecord).Assign(lookupData);
                // Drops any fields from an earlier Search so they cannot mix with the lookup data.
                _readFields = null;
                DataSource = DataStructure.DataSource.Lookup;
                _targetLookupFieldName = target.Name;
            }
        }

        internal DataSource DataSource
        {
            get { return _dataSource; }
            private set { _dataSource = value; }
        }

        /// <summary>
        /// Clears the record and then sets each field by name from the read data. It returns 0 when
        /// every field matched and -1 when a field was unknown, the record is missing or fields is
        /// null.
        /// </summary>
        private int CopyFields(IEnumerable<BaseEngine.FieldData> fields)
        {
            if (DataRecord != null && fields != null)
            {
                int result = 0;
                ((IDataRecord)DataRecord).Clear();
                foreach (BaseEngine.FieldData keyField in fields)
                {
                    IDataField target = GetField(keyField.BasicFieldDefinition.Name) as IDataField;
                    if (target != null)
                    {
                        DataConvert.SetValue(target.Value, keyField);
                    }
                    else
                    {
                        result = resultFailed;
                    }
                }
                return result;
            }
            return resultFailed;
        }

        /// <summary>
        /// Opens the external data file for this instance. A name such as "Persons.bdix|Age&gt;18"
        /// is split at the first '|' into the file "Persons.bdix" and the record filter
        /// "Age&gt;18"; without a '|' the filter is cleared. The open action is sent only on the
        /// first call or when the file differs, ignoring case, from the last one opened; otherwise
        /// the earlier outcome is reused. A null or empty name changes nothing except leaving
        /// Result failed.
        /// </summary>
        public void Open(string fileName)
        {
            Result = resultFailed;
            // The file last sent to the open action, so a change of file can be detected.
            string currentFileName = _openedFileName;
            if (!string.IsNullOrEmpty(fileName))
            {
                int pipeIndex = fileName.IndexOf('|');
                if (pipeIndex >= 0)
                {
                    _dataFileName = fileName.Substring(0, pipeIndex);
                    _recordFilter = fileName.Substring(pipeIndex + 1);
                }
                else
                {
                    _recordFilter = null;
                    _dataFileName = fileName;
                }
                if (!_openResult.HasValue ||
                    !StringComparer.OrdinalIgnoreCase.Equals(currentFileName, _dataFileName))
                {
                    try
                    {
                        // Marked failed and remembered before the call, so an open that throws or
                        // is refused is not retried for the same file name.
                        _openResult = resultFailed;
                        _openedFileName = _dataFileName;
                        OpenExternalAction action = new OpenExternalAction
                        {
                            DatamodelFileName = UsedDatamodelFileName,
                            DataFileName = DataFileName,
                            State = new DataState { InstrumentId = new Guid(InstrumentId) }
                        };
                        IDataService dataProxy = CreateDataProxy();
                        if (dataProxy != null)
                        {
                            var response = dataProxy.ExecuteAction(action);
                            if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Succeeded)
                            {
                                _openResult = resultOK;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Result always shows the open outcome for this file, including one cached from an
                // earlier call.
                Result = _openResult.Value;
            }
        }

        /// <summary>
        /// Returns null when the block's record has no data service provider; callers then leave
        /// their result failed.
        /// </summary>
        private IDataService CreateDataProxy()
        {
            HierarchicalDataRecord block = Block.DataRecord;
            IDataServiceProvider serviceProvider = block.DataServiceprovider;
            if (serviceProvider != null)
            {
                return block.DataServiceprovider.GetDataService();
            }
            return null;
        }

        #region Implementation of IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Does nothing unless the reader is on an External element. IsEmptyElement must be read
        /// before ReadStartElement moves the reader, because an empty element has no end tag to
        /// consume.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmptyElement = reader.IsEmptyElement;
                ReadXmlAttributes(reader);
                reader.ReadStartElement();
                ReadXmlElements(reader);
                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        #region Read Xml

        /// <summary>
        /// The Result and DataSource attributes must be present, since they are converted directly;
        /// OpenResult is optional, and when it is absent a later Open sends the open action again.
        /// </summary>
        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            Result = XmlConvert.ToInt32(reader.GetAttribute(xmlResult));
            DataSource = (DataSource)Enum.Parse(typeof(DataSource), reader.GetAttribute(xmlDataSource));

            string associatedValue = reader.GetAttribute(xmlOpenResult);
            if (string.IsNullOrEmpty(associatedValue))
            {
                _openResult = null;
            }
            else
            {
                _openResult = XmlConvert.ToInt32(associatedValue);
            }
            _dataFileName = reader.GetAttribute(xmlDataFileName);
            _recordFilter = reader.GetAttribute(xmlRecordFilter);
            _targetLookupFieldName = reader.GetAttribute(xmlTargetLookupFieldName);
        }

        /// <summary>
        /// When a record element follows, its data is read into DataRecord, which is created from
        /// the used datamodel if needed; otherwise the record is dropped so that it is built again
        /// when next used.
        /// </summary>
        protected internal virtual void ReadXmlElements(XmlReader reader)
        {
            if (DataStructure.DataRecord.IsStartElement(reader))
            {
                DataRecord.ReadXml(reader);
            }
            else 
            {
                _record = null;
            }
        }
        #endregion

        #region Write Xml

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Name is written from Key, which is the definition name; ExternalAhead reads it back to
        /// match the element to its External. Optional attributes are left out when empty or unset,
        /// and ReadXmlAttributes then reads them as null.
        /// </summary>
        protected internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlName, Key);
            writer.WriteAttributeString(xmlResult, XmlConvert.ToString(Result));
            writer.WriteAttributeString(xmlDataSource, Enum.GetName(typeof(DataSource), DataSource));
            WriteOptionalString(writer, xmlDataFileName, _dataFileName);
            if (_openResult.HasValue)
            {
                writer.WriteAttributeString(xmlOpenResult, XmlConvert.ToString(_openResult.Value));
            }
            WriteOptionalString(writer, xmlRecordFilter, _recordFilter);
            WriteOptionalString(writer, xmlTargetLookupFieldName, _targetLookupFieldName);
        }

        private static void WriteOptionalString(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                writer.WriteAttributeString(name, value);
            }
        }
        /// <summary>
        /// Only the record's relevant data is written, and only when a record exists, which matches
        /// the optional record element in ReadXmlElements.
        /// </summary>
        protected internal virtual void WriteXmlElements(XmlWriter writer)
        {
            if (_record != null)
            {
                ((IDataRecord)_record).WriteXml(writer, XmlRecordWriteMode.RelevantData);
            }
        }

        #endregion        
        #endregion

        /// <summary>
        /// Checks without reading whether the reader is on an External element and gives its Name
        /// attribute, or null when it is not.
        /// </summary>
        internal static bool ExternalAhead(XmlReader reader, out string key)
        {
            if (reader.IsStartElement(xmlElementName))
            {
                key = reader.GetAttribute(xmlName);
                return true;
            }
            key = null;
            return false;
        }

    }
}
