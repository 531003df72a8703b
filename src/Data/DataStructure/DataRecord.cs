/*
 * Abstract base for a data record. It holds the datamodel, lazily created field and check
 * collections, keys, form status and active mode, and it serializes this state to and from XML.
 * ReadXml runs a fixed, mostly virtual sequence: match the start element, read attributes, clear
 * the data, read Fields and then Checks, and finalize. Writing mirrors that order, attributes
 * first and then fields and checks. HierarchicalRecord mode drops the wrapper elements and the
 * validation status. DataStream and the compressed methods wrap the same XML in a string or a GZip
 * stream, and the Assign overloads copy values from other records by field and check name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Data.DataStructure {
    public abstract class DataRecord : IDataRecord, IXmlSerializable {
        /// <summary>
        /// Element and attribute names shared by the reader and writer below. Changing one side
        /// alone makes older or newer streams unreadable.
        /// </summary>
        private const string xmlElementName = "Record";
        private const string xmlFieldsName = "Fields";
        private const string xmlChecksName = "Checks";
        private const string xmlDataChecksum = "DataChecksum";
        private const string xmlFormStatus = "FormStatus";
        private const string xmlVersion = "Version";
        private const string xmlRulesChecksum = "RulesChecksum";
        private const string xmlValidationStatus = "ValidationStatus";
        private const string xmlActiveMode = "ActiveMode";
        
        /// <summary>
        /// Values of the Version attribute. Reading accepts 2 through 4. GetVersion writes 4 when a
        /// mode is active and 2 otherwise, so it never emits CurrentVersion (3).
        /// </summary>
        public const int RulesChecksumVersion = 2;
        public const int CurrentVersion = 3;
        public const int ModeVersion = 4;

        private IPreparedDatamodel _datamodel;
        private NamedFieldCollection _fields;
        private NamedCheckCollection _checks;
	    private KeyCollection _keys;
        private FormStatus _formStatus;
	    private string _activeMode;

        /// <summary>
        /// ReadXml and GetField(name) pass mustExist true. TryGetField and the Assign overloads
        /// pass false and treat a null result as a name that is not in the record. ReadXml alone
        /// passes createwithoutmeta true.
        /// </summary>
        protected internal abstract IField GetField(string name, bool createwithoutmeta, bool mustExist);
        public abstract ICheck GetCheck(string name);

        protected internal DataRecord() { }

        protected virtual NamedFieldCollection CreateFields() {
            return new NamedFieldCollection();
        }

        /// <summary>
        /// The result is null if a derived Fields returns some other collection type, which is why
        /// Clear tests it before use.
        /// </summary>
        protected NamedFieldCollection NamedFields
        {
            get {
                return Fields as NamedFieldCollection;
            }
        }

        protected virtual NamedCheckCollection CreateChecks() {
            return new NamedCheckCollection();
        }
        
        protected NamedCheckCollection NamedChecks
        {
            get {
                return Checks as NamedCheckCollection;
            }
        }

        /// <summary>
        /// New records start with status New. On a multi-mode datamodel with at least one mode, the
        /// first mode becomes active. Otherwise ActiveMode stays null, so the ActiveMode attribute
        /// is not written and version 2 is used.
        /// </summary>
        protected internal DataRecord(IPreparedDatamodel datamodel) {
            _datamodel = datamodel;
            _formStatus = FormStatus.New;
            var modes = Modes;
            if (modes != null && modes.Count > 0)
                _activeMode = modes[0].Name;
        }

        /// <summary>
        /// Virtual so derived records can substitute their own field classes. The default passes
        /// the definition's name as the atomic name.
        /// </summary>
        protected internal virtual Field CreateField(string parentName, IFieldDefinition definition, IBaseType type) {
            return DataFactory.CreateField(parentName, definition, type);
        }

        /// <summary>
        /// Used when the check is not nested in an array, so there are no enclosing indexes to
        /// bind.
        /// </summary>
        internal Check CreateCheck(string parentName, ICheckDefinition definition, int preceedingBaseCheckCount) {
            return CreateCheck(parentName, definition, preceedingBaseCheckCount, new List<IndexVariable>());
        }

        /// <summary>
        /// If the definition has more parameters than the indexes already bound, some dimensions
        /// remain open and the check becomes an ArrayCheck. For example, 2 parameters with 1 index
        /// gives an ArrayCheck, while 1 with 1 gives a BaseCheck. Each caller index is wrapped in a
        /// new IndexVariable rather than added as the same object.
        /// </summary>
        protected internal virtual Check CreateCheck(string parentName, ICheckDefinition definition, int preceedingBaseCheckCount, IList<IndexVariable> arrayIndexes) {
            Check checkValue;
            if (definition.Parameters.Count > arrayIndexes.Count)
                checkValue = new ArrayCheck(parentName, definition, preceedingBaseCheckCount);
            else
                checkValue = new BaseCheck(parentName, definition, preceedingBaseCheckCount);

            foreach (var arrayIndex in arrayIndexes) 
                checkValue.Indexes.Add(new IndexVariable(arrayIndex));
            
            return checkValue;
        }
        /// <summary>
        /// An empty name throws just as null does, and the field is required to exist.
        /// </summary>
        public IField GetField(string name) {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            return GetField(name, false, true);
        }
        public IPreparedDatamodel DataModel {
            get {
                return this._datamodel;
            }
        }
        internal IMultiModePreparedDatamodel MultiModelDatamodel {
            get {
                return DataModel as IMultiModePreparedDatamodel;
            }
        }
        /// <summary>
        /// Null for a datamodel that is not multi-mode, which callers must handle.
        /// </summary>
        IModeCollection Modes {
            get {
                var multiModeDataModel = MultiModelDatamodel;
                return multiModeDataModel != null ? multiModeDataModel.Modes : null;
            }
        }
	    /// <summary>
	    /// The setter ignores null and empty values, keeping the current mode. A non-empty value
	    /// must be found in Modes. On a single-mode datamodel Modes is null, so any non-empty value
	    /// throws ArgumentException.
	    /// </summary>
	    public virtual string ActiveMode
	    {
            get
            {
                return _activeMode;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    var modes = Modes;
                    var mode = -1;
                    if (modes != null)
                        mode = modes.IndexOf(value);
                    if (mode >= 0)
                        _activeMode = value;
                    else throw new ArgumentException(String.Format("Invalid mode {0}", value));
                }
            }
	    }
	    /// <summary>
	    /// For multi-mode datamodels this resolves the per-mode datamodel of the active mode. The
	    /// checksum comparisons in reading and writing use this instance, not DataModel.
	    /// </summary>
	    public IPreparedDatamodel DatamodelInstance
        {
			get
			{
				if (MultiModelDatamodel != null)
					return MultiModelDatamodel.GetModeDatamodel(ActiveMode);
				return DataModel;
			}
        }
        /// <summary>
        /// Created on first access. Without a datamodel it stays null.
        /// </summary>
        public IKeyCollection Keys {
            get {
                if (_datamodel != null && _keys == null)
					_keys = new KeyCollection(this, _datamodel);
                return _keys;
            }
        }
        /// <summary>
        /// Handles a single trailing index: "Item[3]" gives "Item" and 3. With no bracket, or a
        /// bracket at position 0, the name is returned unchanged and the index is -1.
        /// </summary>
        internal static string SplitLocalName(string name, out int arrayIndex) {
            string atomicName = name;
            var start = name.IndexOf('[');
            arrayIndex = -1;
            if (start > 0 && name.EndsWith("]")) {
                atomicName = name.Substring(0, start);
                arrayIndex = Int32.Parse(name.Substring(start + 1, name.Length - (start + 2)), CultureInfo.InvariantCulture);
            }
            return atomicName;
        }


	    /// <summary>
	    /// Peels indexes off from the right and inserts each at the front, so they end up in source
	    /// order. For "Grid[1][2]", the first pass gives "Grid[1]" with [2] and the second gives
	    /// "Grid" with [1,2]. Results are added to the caller's list, so it should start empty.
	    /// </summary>
	    public static String SplitLocalName(string name, IList<int> arrayIndexes) {
            string atomicName = name;
            var start = name.LastIndexOf('[');
            if (start > 0 && name.EndsWith("]")) {
                atomicName = name.Substring(0, start);
                int arrayIndex = Int32.Parse(name.Substring(start + 1, name.Length - (start + 2)), CultureInfo.InvariantCulture);
                arrayIndexes.Insert(0, arrayIndex);
                return SplitLocalName(atomicName, arrayIndexes);
            }
            return atomicName;
        }

        /// <summary>
        /// Splits at the first dot: "Block.Sub.Field" gives "Block" with child "Sub.Field". With no
        /// dot, or a leading dot, the whole name is returned and childName is empty.
        /// </summary>
        public static string SplitFullName(string name, out string childName) {
            string atomicName = name;
            var firstpoint = name.IndexOf('.');
            if (firstpoint > 0) {
                atomicName = name.Substring(0, firstpoint);
                childName = name.Substring(firstpoint + 1);
            } else {
                childName = String.Empty;
            }
            return atomicName;
        }

        /// <summary>
        /// Derived from the Status string, so overriding Status is enough to change it. The base
        /// Status always reports NotChecked.
        /// </summary>
        public virtual ValidationStatus ValidationStatus {
            get {
                return DataConvert.ToFormStatus(Status);
            }
        }

        public virtual String Status {
            get {
                return "NotChecked";
            }
        }

        /// <summary>
        /// UTF-8 without an XML declaration, shared by DataStream and the compressed writer.
        /// </summary>
        private static XmlWriterSettings GetXmlWriterSettings() {
            return new XmlWriterSettings {Encoding = Encoding.UTF8, OmitXmlDeclaration = true};
        }

        /// <summary>
        /// The getter writes the full AllData record. Setting null or empty calls Clear instead of
        /// parsing. The reader's XmlResolver is null, so external resources referenced by the text
        /// are not resolved.
        /// </summary>
        public string DataStream {
            get {
                var strwriter = new StringBuilder();
                using (var xmlwriter = XmlWriter.Create(strwriter, GetXmlWriterSettings())) {
                    xmlwriter.WriteStartDocument();
                    WriteXml(xmlwriter);
                    xmlwriter.Close();
                }
                return strwriter.ToString();
            }
            set {
                if (!String.IsNullOrEmpty(value)) {
                    using (var strreader = new StringReader(value)) {
                        var xmlreader = new XmlTextReader(strreader);
                        xmlreader.XmlResolver = null;
                        try {
                            ReadXml(xmlreader);
                        } finally {
                            strreader.Close();
                        }
                    }
                } else Clear();
            }
        }

        /// <summary>
        /// Disposing the GZipStream also closes sourceStream, because it is created without
        /// leaveOpen.
        /// </summary>
        public void ReadCompressedData(Stream sourceStream) {
            using (var gzip = new GZipStream(sourceStream, CompressionMode.Decompress)) {
                using (var xmlreader = new XmlTextReader(gzip) { XmlResolver = null }) {
                    ReadXml(xmlreader);
                }
            }
        }

        /// <summary>
        /// Writes StreamMode data (RelevantData by default) rather than DataStream's AllData. The
        /// nested usings dispose the XML writer first so its buffered output reaches the GZip
        /// stream before compression ends. This also closes targetStream.
        /// </summary>
        public void WriteCompressedData(Stream targetStream) {
            using (var gzip = new GZipStream(targetStream, CompressionMode.Compress)) {
                using (var xmlwriter = XmlWriter.Create(gzip, GetXmlWriterSettings())) {
                    WriteXml(xmlwriter, StreamMode, Meta.Runtime.FieldKind.DataField | Meta.Runtime.FieldKind.AuxField);
                }
            }
        }

        protected virtual XmlRecordWriteMode StreamMode {
            get {
                return XmlRecordWriteMode.RelevantData;
            }
        }

        /// <summary>
        /// DataStream uses this path for empty input, whereas ReadXml clears through ClearData.
        /// </summary>
        public virtual void Clear() {
            if (NamedFields != null)
                NamedFields.Clear();
            if (NamedChecks != null)
                NamedChecks.Clear();
        }

        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Attributes are read before InitializeReadXml clears the data, so a checksum or version
        /// mismatch throws while the existing values are still intact. IsEmptyElement must be
        /// captured before ReadStartElement moves past the tag, because an empty &lt;Record/&gt;
        /// has no end element to read. If the reader is not on a Record element,
        /// ReadStartElement(xmlElementName) throws.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            bool isValidatedRecord;
            if (IsStartElement(reader, out isValidatedRecord)) {
                var isemptyelement = reader.IsEmptyElement;
                bool rulesChecksumChanged;
                ReadXmlAttributes(reader, isValidatedRecord, out rulesChecksumChanged);
                InitializeReadXml(isValidatedRecord, rulesChecksumChanged);
                reader.ReadStartElement();
                ReadXmlElements(reader, isValidatedRecord, rulesChecksumChanged);
                if (!isemptyelement)
                    reader.ReadEndElement();
                FinalizeReadXml(isValidatedRecord);
            } else reader.ReadStartElement(xmlElementName);
        }

        /// <summary>
        /// Derived records receive both flags here and can prepare differently, for example when
        /// the rules changed.
        /// </summary>
        protected internal virtual void InitializeReadXml(bool isValidatedRecord, bool rulesChecksumChanged) {
            ClearData();
        }

        protected internal virtual void FinalizeReadXml(bool isValidatedRecord) {
        }

        public static bool IsStartElement(XmlReader reader) {
            return reader.IsStartElement(xmlElementName);
        }
        /// <summary>
        /// The base never marks a record as validated. Overrides that set the flag make the Version
        /// attribute mandatory.
        /// </summary>
        protected internal virtual bool IsStartElement(XmlReader reader, out bool isValidatedRecord) {
            isValidatedRecord = false;
            return reader.IsStartElement(xmlElementName);
        }

        /// <summary>
        /// The mode is applied first because DatamodelInstance, whose checksums are compared next,
        /// depends on ActiveMode. A data checksum is compared only when both the record and the
        /// datamodel carry one, case-insensitively, and a mismatch throws. A rules checksum counts
        /// as changed when the model has one and the record's is missing or differs. A missing
        /// FormStatus resets to New, and an unknown name makes Enum.Parse throw. A present Version
        /// must be 2 to 4, so "3" passes and "5" throws.
        /// </summary>
        protected internal virtual void ReadXmlAttributes(XmlReader reader, bool isValidatedRecord, out bool rulesChecksumChanged) {
            var activemode = reader.GetAttribute(xmlActiveMode);
            if (!string.IsNullOrEmpty(activemode))
                ActiveMode = activemode;
            
            var sessionchecksum = reader.GetAttribute(xmlDataChecksum);
            rulesChecksumChanged = false;
            if (!string.IsNullOrEmpty(sessionchecksum) && DataModel != null && !string.IsNullOrEmpty(DatamodelInstance.DataChecksum)) {
                if (!StringComparer.OrdinalIgnoreCase.Equals(sessionchecksum, DatamodelInstance.DataChecksum)) {
                    throw new BlaiseTranslatableException("Read a data record not compatible with current data model.", "msgIncompatibleDataRecord");
                }
                var rulesChecksum = reader.GetAttribute(xmlRulesChecksum);
                if (!String.IsNullOrEmpty(DatamodelInstance.RulesChecksum)) {
                    if (String.IsNullOrEmpty(rulesChecksum))
                        rulesChecksumChanged = true;
                    else rulesChecksumChanged = !StringComparer.OrdinalIgnoreCase.Equals(rulesChecksum, DatamodelInstance.RulesChecksum);
                }
            }
            var sessionstatus = reader.GetAttribute(xmlFormStatus);
            if (!string.IsNullOrEmpty(sessionstatus)) {
                FormStatus = (FormStatus) Enum.Parse(typeof (FormStatus), sessionstatus);
            } else FormStatus = FormStatus.New;
            var versionstr = reader.GetAttribute(xmlVersion);
            if (isValidatedRecord || !String.IsNullOrEmpty(versionstr)) {
                if (string.IsNullOrEmpty(versionstr) || !IsSupportedVersion(XmlConvert.ToInt32(versionstr)))
                    throw new BlaiseTranslatableException("Session Data has an invalid version.", "msgInvalidVersion", "Session Data");
            }
        }

        private static bool IsSupportedVersion(int version) {
            return version >= RulesChecksumVersion && version <= ModeVersion;
        }

        /// <summary>
        /// Fields and then Checks, each section optional and in that order. The empty flag is read
        /// before consuming the start tag, for the same reason as in ReadXml. When a field or check
        /// name cannot be resolved to the expected class, only its start tag is consumed.
        /// </summary>
        protected internal virtual void ReadXmlElements(XmlReader reader, bool isValidatedRecord, bool rulesChecksumChanged) {
            bool wasempty;
            if (reader.IsStartElement(xmlFieldsName)) {
                wasempty = reader.IsEmptyElement;
                reader.ReadStartElement();
                string atomicName;
                while (DataField.IsFieldAhead(reader, out atomicName)) {
                    var dataField = GetField(atomicName, true, true) as DataField;
                    if (dataField != null)
                        dataField.ReadXml(reader, isValidatedRecord, rulesChecksumChanged);
                    else reader.ReadStartElement();
                }
                if (!wasempty)
                    reader.ReadEndElement();
            }
            if (reader.IsStartElement(xmlChecksName)) {
                wasempty = reader.IsEmptyElement;
                reader.ReadStartElement();
                string atomicName;
                while (BaseCheck.IsBaseCheckAhead(reader, out atomicName)) {
                    var baseCheck = GetCheck(atomicName) as BaseCheck;
                    if (baseCheck != null)
                        baseCheck.ReadXml(reader, isValidatedRecord, rulesChecksumChanged);
                    else reader.ReadStartElement();
                }
                if (!wasempty)
                    reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer) {
            WriteXml(writer, XmlRecordWriteMode.AllData);
        }

        protected virtual string ElementName(XmlRecordWriteMode mode) {
            return xmlElementName;
        }

        /// <summary>
        /// Includes both data and auxiliary fields.
        /// </summary>
        public void WriteXml(XmlWriter writer, XmlRecordWriteMode mode) {
            WriteXml(writer, mode, Meta.Runtime.FieldKind.DataField | Meta.Runtime.FieldKind.AuxField);
        }

        /// <summary>
        /// ElementName is virtual, so derived records can write a different root element.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter) {
            writer.WriteStartElement(ElementName(mode));
            WriteXmlAttributes(writer, mode, fieldKindFilter);
            WriteXmlElements(writer, mode, fieldKindFilter);
            writer.WriteEndElement();
        }

        /// <summary>
        /// ActiveMode is written only when set. Both checksums are written only when the datamodel
        /// instance has a data checksum, and validation status is left out in HierarchicalRecord
        /// mode.
        /// </summary>
        protected internal virtual void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter) {
            if (ActiveMode != null)
                writer.WriteAttributeString(xmlActiveMode, ActiveMode);
            var datamodel = DataModel;
            if (datamodel != null && !string.IsNullOrEmpty(DatamodelInstance.DataChecksum)) {
                writer.WriteAttributeString(xmlDataChecksum, DatamodelInstance.DataChecksum);
				writer.WriteAttributeString(xmlRulesChecksum, DatamodelInstance.RulesChecksum);
            }
			writer.WriteAttributeString(xmlFormStatus, Enum.GetName(typeof(FormStatus), FormStatus));
            writer.WriteAttributeString(xmlVersion, XmlConvert.ToString(GetVersion(mode)));
            if (mode != XmlRecordWriteMode.HierarchicalRecord)
                writer.WriteAttributeString(xmlValidationStatus, Enum.GetName(typeof (ValidationStatus), ValidationStatus));
        }

        /// <summary>
        /// For example, a record with mode "CAPI" active writes 4, and one on a single-mode
        /// datamodel writes 2, both inside the range reading accepts.
        /// </summary>
        protected virtual int GetVersion(XmlRecordWriteMode mode) {
            if (ActiveMode != null)
                return ModeVersion;
            return RulesChecksumVersion;
        }

        /// <summary>
        /// In the wrapped form, &lt;Fields&gt; holds the field values and &lt;Checks&gt; holds the
        /// record's checks followed by the checks carried by the fields. HierarchicalRecord mode
        /// writes fields and record checks with no wrappers and skips the field-carried checks.
        /// </summary>
        protected internal virtual void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter) {
            if (mode != XmlRecordWriteMode.HierarchicalRecord)
                writer.WriteStartElement(xmlFieldsName);
            Fields.WriteXml(writer, mode, DataObjectKind.Field, fieldKindFilter);
            if (mode != XmlRecordWriteMode.HierarchicalRecord) {
                writer.WriteEndElement();
                writer.WriteStartElement(xmlChecksName);
            }
            Checks.WriteXml(writer, mode);
            if (mode != XmlRecordWriteMode.HierarchicalRecord) {
                Fields.WriteXml(writer, mode, DataObjectKind.Check, fieldKindFilter);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Built lazily through the virtual CreateFields, so overrides decide the collection type.
        /// </summary>
        public virtual IFieldCollection Fields {
            get {
                if (_fields == null)
                    _fields = CreateFields();
                return _fields;
            }
        }

        public virtual ICheckCollection Checks {
            get {
                if (_checks == null)
                    _checks = CreateChecks();
                return _checks;
            }
        }

        /// <summary>
        /// Checks are copied only when the source has a check collection, and fields are always
        /// copied first.
        /// </summary>
        public void Assign(IStoredRecord storedRecord) {
            if (storedRecord == null)
                throw new ArgumentNullException("storedRecord");
            Assign(storedRecord.Fields);
            if (storedRecord.Checks != null)
                Assign(storedRecord.Checks);
        }

        public void Assign(IDataRecord dataRecord) {
            if (dataRecord == null)
                throw new ArgumentNullException("dataRecord");
            Assign(dataRecord.Fields.GetDataFields());
            if (dataRecord.Checks != null)
                Assign(dataRecord.Checks.GetBaseChecks());
        }

        public void Assign(IUpdateRecord updateRecord) {
            if (updateRecord == null)
                throw new ArgumentNullException("updateRecord");
            Assign(updateRecord.Fields);
            if (updateRecord.Checks != null)
				Assign(updateRecord.Checks);
        }

        /// <summary>
        /// Names with no matching data field are skipped. Any exception from a single assignment is
        /// discarded so the remaining fields are still copied.
        /// </summary>
        public void Assign(IEnumerable<IFieldData> data) {
            if (data == null)
                throw new ArgumentNullException("data");
            foreach (var x in data) {
                var dataField = GetField(x.Name, false, false) as IDataField;
                if (dataField != null) {
                    try {
                        dataField.Value.Assign(x.Value);
                    } catch {
                    }
                }
            }
        }

        public void Assign(IEnumerable<IDataField> data) {
            if (data == null)
                throw new ArgumentNullException("data");
            foreach (var x in data) {
                var dataField = GetField(x.Name, false, false) as IDataField;
                if (dataField != null) {
                    try {
                        dataField.Value.Assign(x.Value);
                    } catch {
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the field overloads, null input returns without error, and names with no matching
        /// base check are skipped.
        /// </summary>
        internal void Assign(IEnumerable<ICheckData> data) {
            if (data == null)
                return;
            foreach (var x in data) {
                var baseCheck = GetCheck(x.Name) as BaseCheck;
                if (baseCheck != null) {
                    baseCheck.Assign(x.Value);
                }
            }
        }

        internal void Assign(IEnumerable<IBaseCheck> data) {
            if (data == null)
                return;
            foreach (var x in data) {
                var baseCheck = GetCheck(x.Name) as BaseCheck;
                if (baseCheck != null) {
                    baseCheck.Assign(x.Value);
                }
            }
        }

        /// <summary>
        /// Only collections that already exist are cleared, so this never triggers their lazy
        /// creation.
        /// </summary>
        public virtual void ClearData() {
            if (_fields != null)
                _fields.ClearData();
            if (_checks != null)
                _checks.ClearData();
        }

        /// <summary>
        /// An empty name returns false without calling GetField, and unknown names give null rather
        /// than throwing.
        /// </summary>
        public bool TryGetField(string name, out IField field) {
            if (String.IsNullOrEmpty(name))
                field = null;
            else field = GetField(name, false, false);
            return field != null;
        }

        public FormStatus FormStatus {
            get {
                return _formStatus;
            }
            set {
                _formStatus = value;
            }
        }
    }
}
