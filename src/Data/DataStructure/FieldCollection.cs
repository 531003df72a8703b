using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// The collection of fields for (sub)record and array types. The record has its own collection, but the array type
    /// fields are collections that are accessed from the parent field. 
    public class FieldCollection : IFieldCollection
    {
        #region Fields

        /// The fields in the collection. This is a simple container of Field objects. The indexes of the fields are
        /// not used for collection access - the parent Field has index and count properties for the indexes and
        /// calculates the element in this container.
        private IList<Field> _fields;
        /// The minimum index in the array type. Default 0.
        private int _minIndex;
        /// Max index is optional
        private bool _hasMaxIndex;
        /// The maximum index in the array type.
        private int _maxIndex;
        private FieldEnumerator _enumerator;
        private bool _createMissingItems;
        private const string xmlElementName = "Fields";

        #endregion


        #region IDataXml

        /// The name of the element of this object in the xml
        protected internal string ElementName
        {
            get { return xmlElementName; }
        }

        #endregion

        #region Construction

        /// Default constructor.
        /// 
        /// Sets the default value of the index fields.
        protected internal FieldCollection(bool createMissingItems)
        {
            this._fields = new List<Field>();
            _minIndex = 0;
            _createMissingItems = createMissingItems;
            this._enumerator = new FieldEnumerator(this, createMissingItems);
        }

        /// Set the max index.
        internal void SetMaxIndex(int value)
        {
            _maxIndex = value;
            _hasMaxIndex = true;
        }

        /// Overwrite the minimum index
        internal void SetMinIndex(int value)
        {
            _minIndex = value;
            GetEnumerator().Reset();                    // so calling a foreach loop afterwards will give the right result
        }

        #endregion
        #region Public properties

        /// The minimum valid index  
        internal int MinIndex
        {
            get { return _minIndex; }
        }

        /// The maximum index is optional and may be undefined
        internal bool HasMaxIndex
        {
            get { return _hasMaxIndex; }
        }

        /// The maximum valid index.
        internal int MaxIndex
        {
            get { return _maxIndex; }
        }

        #endregion
        #region Public and (IFieldsData) IDataPosition methods

        /// Return the field found at index, or null if it not present
        protected internal virtual IField GetField(int index, bool allowCreate)
        {
            // Collection indexes are offset by MinIndex, so with MinIndex 1 the index 1 maps to
            // list slot 0 and index 3 to slot 2; anything below MinIndex or at or beyond the list
            // end gives null.
            int fieldIndex = index - _minIndex;
            if ((fieldIndex >= 0) && fieldIndex < _fields.Count)
            {
                return _fields[fieldIndex];
            }
            return null;
        }

        ///  number of fields in collection
        protected internal int Count
        {
            get { return _fields.Count; }
        }

        private bool IsValidIndex(int index)
        {
            // A valid index is at least MinIndex and, only when a maximum has been set, at most
            // MaxIndex; without a maximum there is no upper bound here.
            return _minIndex <= index && (!HasMaxIndex || index <= MaxIndex);
        }

        /// let user index into collection, if item is(n't) there it is created
        public IField this[int index]
        {
            get
            {
                // The range check runs first, so an index outside the declared bounds fails even
                // if a list slot would exist for it.
                if (!IsValidIndex(index))
                {
                    throw new ArgumentOutOfRangeException("Index out of range");
                }

                // An index inside the bounds can still give null when no field exists at that
                // slot, and that case throws the same exception as an out-of-range index.
                IField result = GetField(index, _createMissingItems);
                if (result != null)
                {
                    return result;
                }
                throw new ArgumentOutOfRangeException("Index out of range");
            }
        }

        /// delete item at index
        /// the next ones will move up, and the last one is removed
        public virtual void Delete(int index)
        {
            // Positions outside the list are ignored rather than reported, so deleting a missing
            // element does nothing.
            int pos = index - _minIndex;
            if (pos  >= Count || pos  < 0)
            {
                return;
            }
            _fields.RemoveAt(pos);
            // adjust the indexes of items that follow
            for (int i = pos; i < Count; i++)
            {
                _fields[i].Index = MinIndex + i;
            }
        }

        /// insert item at index
        /// the next ones will move down, their value is first reset
        /// the last one is removed if MaxIndex is defined
        public virtual void Insert(int index)
        {
            int pos = index - _minIndex;
            // Inserting is only accepted at an existing position; the end of the list (pos equal
            // to Count) is ignored rather than appended.
            if (pos >= Count || pos < 0)
            {
                return;
            }
            // The null entry reserves the slot before GetField is asked to fill it, so the fields
            // after it have already shifted one place up.
            _fields.Insert(pos, null);                  // marker for field being created in GetField
            GetField(index, true);                      // create the new one
            // With a maximum set, the list may not hold more than the declared range, so the last
            // field is dropped; with MinIndex 1 and MaxIndex 5 this happens once Count exceeds 5.
            if (HasMaxIndex && ((MaxIndex - MinIndex + 1) < Count))
            {                                           // if MaxIndex is defined, remove the last one (above)
                _fields.RemoveAt(Count - 1);
            }
            // adjust the indexes of items that follow
            for (int i = pos + 1; i < Count; i++)
            {
                _fields[i].Index = MinIndex + i;
            }
        }

        /// exchange two items in the collection
        public void Exchange(int index1, int index2)
        {
            // Both indexes must lie inside the declared bounds; otherwise the call is ignored
            // rather than throwing.
            if (!IsValidIndex(index1) || !IsValidIndex(index2))
            {
                return;
            }

            // The first field is kept aside before its slot is overwritten, so that it can be
            // stored at the second index afterwards.
            Field field1 = GetField(index1, true) as Field;
            SetIndexField((GetField(index2, true) as Field), index1);
            SetIndexField(field1, index2);
        }

        /// overwrite index values
        private void SetIndexField(Field field, int index)
        {
            // The stored Index and the list slot are updated together so the field's own Index
            // keeps matching its position.
            field.Index = index;
            _fields[index - _minIndex] = field;
        }

        /// IDisposable
        public void Dispose()
        {
        }

        /// add item to collection
        internal virtual int AddField(Field item)
        {
            // The returned value is the list slot, not the collection index; the two differ by
            // MinIndex.
            _fields.Add(item);
            return _fields.Count - 1;
        }

        /// user can set individual value
        internal virtual void SetField(Field item, int index)
        {
            // The index here is a raw list slot without the MinIndex offset.
            _fields[index] = item;
        }

        /// remove all items from collection
        public virtual void Clear()
        {
            _fields.Clear();
            // The shared enumerator keeps its position between uses, so it is put back before the
            // first field.
            GetEnumerator().Reset();                    // so calling a foreach loop afterwards will give the right result
        }        

        /// remove data from collection
        public virtual void ClearData()
        {
            // Only fields that already exist are visited; each value and all of its field
            // properties are emptied, but the fields stay in the collection.
            foreach(IDataField field in GetDataFields())
            {
                field.Value.Clear();
                foreach(IFieldProperty property in field.FieldProperties)
                {
                    property.Value.Clear();
                }
            }
        }

        /// is the collection empty?
        /// returns whether the collection holds no fields
        internal bool IsEmpty
        {
            get { return (_fields.Count == 0); }
        }

        #endregion
        #region IEnumerable<Field> Members

        /// IEnumerable interface method, for foreach operation with IList
        public IEnumerator<IField> GetEnumerator()
        {
            // The same enumerator object is handed out each time and reset on every call, so two
            // loops over this collection at once share one position.
            _enumerator.Reset();
            return _enumerator;
        }

        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _enumerator;
        }

        #endregion
        #region Enumeration helpers

        /// the enumerator only passes if a value has been created
        public IEnumerator<IField> GetCreatedItems()
        {
            // A separate enumerator that never creates missing fields, so it stops at the first
            // slot that has no field.
            return new FieldEnumerator(this, false);
        }

        #endregion
        #region IDataXml

        /// writes XML for all items in the collection.
        public void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, PritaNor.Blaise.Meta.Runtime.FieldKind fieldKindFilter)
        {
            // The wrapping Fields element is written only for hierarchical output and only when
            // fields exist; in other modes the fields are written directly into the parent
            // element.
            bool hasContent = (mode == XmlRecordWriteMode.HierarchicalRecord) && (Count > 0);
            if (hasContent)
            {
                writer.WriteStartElement(ElementName);
            }
            if (Count > 0)
            {
                // Only existing fields are written, so writing XML never adds fields to the
                // collection.
                IEnumerator<IField> fieldEnumerator = GetCreatedItems();
                fieldEnumerator.Reset();
                while (fieldEnumerator.MoveNext())
                {
                    fieldEnumerator.Current.WriteXml(writer, mode, kind, fieldKindFilter);
                }
            }
            if (hasContent)
            {
                writer.WriteEndElement();
            }
        }

        #endregion
        #region DataFieldEnumerable

        /// the enumerate-able (on IDataField) returned by GetDataFields on entities and collections
        public IEnumerable<IDataField> GetDataFields()
        {
            // Walks only the fields that already exist.
            return new DataFieldEnumerable(this.GetCreatedItems(), false);
        }

        /// the enumerate-able (on IDataField) for code and data generation (only called via instrument package)
        public IEnumerable<IDataField> GetAllDataFields()
        {
            // Uses an enumerator that asks for missing fields to be created, unlike GetDataFields.
            return new DataFieldEnumerable(new FieldEnumerator(this, true), true);
        }

        #endregion
    }

    /// IFieldData is the interface used by external code to assign and get value for a field (ch, data, fields).
    /// FieldData contains the xml serialisation and index support (not in ifielddata for cohesion of data
    /// and indexing purposes)
    internal class FieldData : IFieldData 
    {
        #region Fields

        private const string xmlElementName = "FieldData";
        private const string xmlName = "Name";
        private string _name;
        private DataValues.IDataValue _value;

        #endregion

        #region Construction

        /// Default constructor.
        /// 
        /// Sets the default values (or null) for the public attributes.
        internal FieldData()
        {
        }

        /// Constructor with assign value
        internal FieldData(IFieldData data)
        {
            // The copy gets its own value object of the same data type, so later changes to the
            // source value do not reach this one.
            if (data == null) throw new ArgumentNullException("data");

            _name = data.Name;
            _value = DataValues.ValueFactory.CreateValue(data.Value.DataType);
            _value.Assign(data.Value);
        }

        #endregion

        #region IFieldData attributes

        /// The name of the field the data is associated with
        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        /// Access the value of the object the field data is associated with
        public DataValues.IDataValue Value
        {
            get { return _value; }
            internal set { _value = value; }
        }
        #endregion
        #region IDataXml
  
        /// writes XML for all items in the collection.
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        /// reads the XML for the current FieldData element
        public void ReadXml(XmlReader reader)
        {
            // The empty flag is read before ReadStartElement moves the reader, because after that
            // the reader no longer describes this element.
            bool isEmpty = reader.IsEmptyElement;
            ReadXmlAttributes(reader);
            reader.ReadStartElement();
            ReadXmlElements(reader);
            // An empty element has no end tag to consume.
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        protected internal void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(FieldData.xmlName, Name);
        }

        protected internal void WriteXmlElements(XmlWriter writer)
        {
            DataConvert.WriteXml(writer, Value, true);
        }

        /// read the attribute
        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            Name = reader.GetAttribute(FieldData.xmlName);
        }

        /// create a new Value if needed, then read its xml element
        protected internal virtual void ReadXmlElements(XmlReader reader)
        {
            Value = DataConvert.ReadDataValue(reader);
        }
        #endregion
        #region Enduser helpers

        /// Returns whether the next item of an xml reader is a fieldData item
        public static bool IsFieldDataAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }
        #endregion
    }

    /// FieldDataCollection is the collection of FieldData objects, used for record/subrecord/array/collection data
    /// and root update in/out.
    internal class FieldDataCollection : InterfaceCollection<FieldData, IFieldData>
    {
        #region Fields

        private const string xmlElementName = "FieldDataCollection";

        #endregion

        #region Construction

        /// Default constructor.
        internal FieldDataCollection()
            : base(new List<FieldData>())
        {
        }
        
        #endregion
        #region IDataXml
       
        /// writes XML for all items in the collection.
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            foreach (FieldData data in this.Items)
            {
                data.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// Performs Clear() and then reads xml, creating a new FieldData object for each tuple/field ref found
        public void ReadXml(XmlReader reader)
        {
            // The collection is always emptied first, even when no matching element is ahead, so a
            // failed match leaves it empty.
            Clear();
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();
                if (!isEmpty)
                {
                    // Reads FieldData children one after another until an element with another
                    // name appears.
                    while (FieldData.IsFieldDataAhead(reader))
                    {
                        FieldData data = new FieldData();
                        data.ReadXml(reader);
                        Add(data);
                    }
                    reader.ReadEndElement();
                }
            }
        } 


        #endregion
    }

    /// Enumerator over the FieldCollection. Keeps track of the field index, rather than sequential index
    internal class FieldEnumerator : IEnumerator<IField>
    {
        #region Fields

        private FieldCollection _parent;
        private int _currentFieldIndex;
         private bool _createMissingItems;
        #endregion
        #region Constructor

        /// Constructor
        internal FieldEnumerator(FieldCollection parent, bool createMissingItems)
        {
            this._parent = parent;
            _createMissingItems = createMissingItems;
            // Starts one before MinIndex so that the first MoveNext lands on MinIndex.
            Reset();
        }

        #endregion
        #region IEnumerator<Field> members

        /// The field at the current index.
        public IField Current
        {
            get
            {
                // Looking up the current field never creates it, whatever the creation setting of
                // this enumerator.
                return _parent.GetField(_currentFieldIndex, false);
            }
        }

        /// Avoiding compiler error, not used.
        public void Dispose()
        {
        }

        /// The field at the current index.
        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        /// Returns the index of the field that has currently been enumerated. This index
        /// only counts the fields that exists, rather than linearly adding up. The linear position of the fields in 
        /// _fields list cannot be used, as the existance, and also index positions, of the Field
        /// objects can be changed.
        internal int CurrentFieldIndex
        {
            get { return _currentFieldIndex; }
        }

        /// IEnumerator interface method, for foreach operation with IList
        public bool MoveNext()
        {
            // The position moves one collection index at a time, and enumeration ends at the first
            // index with no field, so fields after a gap are not visited.
            _currentFieldIndex++;
            return _parent.GetField(_currentFieldIndex, _createMissingItems) != null;
        }

        /// IEnumerator interface method, for foreach operation with IList
        public void Reset()
        {
            // One below MinIndex, so MoveNext steps onto MinIndex first.
            _currentFieldIndex = _parent.MinIndex - 1;
        }

        #endregion
    }

    /// FieldProperty is the implementation of the property value (eg Info, Language, Capi) on data-objects. Used by
    /// FieldPropertyCollection
    public class FieldProperty : NamedDataObject, IFieldProperty, IDataValueOwner
    {
        #region consts
        internal const string xmlElement = "FieldProperty"; 
        internal const string xmlName = "Name";
        #endregion

        #region Fields

        protected IFieldPropertyDefinition _definition;
        protected NotifyOutOfRangeDataValue _value;

        #endregion

        #region Construction

        /// Default constructor.
        protected internal FieldProperty(IFieldPropertyDefinition definition, bool notifyChange)
        {
            _definition = definition;
            // The property's value type comes from the meta entity by type name.
            Meta.Runtime.Types.IValueType valueType = _definition.MetaEntity.GetType(_definition.TypeName) as Meta.Runtime.Types.IValueType;
            _value = CreateDataValue(valueType);
            // The change handler is only attached when asked for, so properties created without
            // notification raise no Changed event.
            if (notifyChange)
            {
                _value.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(_value_Changed);
            }
        }

        /// CreateDataValue can be used in derived classes for properties que info and VQ
        public virtual NotifyOutOfRangeDataValue CreateDataValue(Meta.Runtime.Types.IValueType valueType)
        {
            return DataFactory.CreateNotifyChangeDataValue(valueType);
        }

        #endregion
        #region Implementation of IFieldProperty

        protected void _value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        /// Meta information on the property
        public IFieldPropertyDefinition Definition
        {
            get { return _definition; }
        }

        /// Fields and properties are identified by name, which is unique with respect to the KIND of field, so "Name/Field"
        public override string Key
        {
            get { return Definition.Name; }
        }

        /// Access the value
        public DataValues.IDataValue Value
        {
            get { return _value; }
        }

        #endregion

        /// Local utility function: translate the type of a field property to the kind of field that property applies to.
        private static FieldKind ToFieldKind(FieldPropertyDataKind dataKind)
        {
            // Management properties apply to management fields; every other data kind is treated
            // as belonging to coded fields.
            if (dataKind == FieldPropertyDataKind.Persistent)
            {
                return FieldKind.AuxField;
            } 
            else
            {
                return FieldKind.DataField;
            }
        }

        /// Returns true if the value is empty, or if it describes the kind of field that should not be output to xml.
        internal bool CanBeSkipped(FieldKind fieldKindFilter)
        {
            // Only values with a Filled answer status are written; any other status is skipped.
            bool result = (Value.AnswerStatus != DataValues.AnswerStatus.Response);
            if (!result)
            {
                FieldKind fieldKind = ToFieldKind(Definition.DataKind);
                // The filter is a flag set; a filled property is written only when every bit of
                // its field kind is set in the filter.
                result = ((fieldKindFilter & fieldKind) != fieldKind);
            }
            return result;
        }

        /// writes XML for a single FieldProperty element
        public void WriteXml(XmlWriter writer, FieldKind fieldKindFilter)
        {
            if (!CanBeSkipped(fieldKindFilter))
            {
                WriteXml(writer);
            }
        }

        #region Class method
        
        /// Utility function.
        internal static FieldProperty ItemAhead(XmlReader reader, IFieldPropertyDefinitionCollection definitions)
        {
            if (reader.IsStartElement(xmlElement))
            {
                // The Name attribute must match a known definition; an unknown name throws instead
                // of being skipped.
                string key = reader.GetAttribute(xmlName);
                int index = definitions.IndexOf(key);
                if (index < 0)
                {
                    throw new ArgumentException("Unexpected FieldProperty " + key);
                }
                // The new property only notifies changes when the definitions are user defined.
                return new FieldProperty(definitions[index], definitions.IsUserDefined);
            }
            // Null means the next element is not a FieldProperty, which ends the read loop of the
            // collection.
            return null;
        }

        #endregion
        #region part of IDataxml

        /// The element prefix for this method, can be overwritten depending on context
        protected string XmlStartElementName
        {
            get { return xmlElement; }
        }

        /// write all attributes for this element, to be overwritten by classes constructed here, when needed
        protected void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(FieldProperty.xmlName, this.Key);
        }

        /// read all attributes for this element, to be overwritten by classes constructed here, when needed
        protected void ReadXmlAttributes(XmlReader reader)
        {
        }

        /// writes all child elements for this element, to be overwritten by classes constructed here, when needed
        protected void WriteXmlElements(XmlWriter writer)
        {
            _value.WriteXml(writer);
        }

        /// read all child elements for this element, to be overwritten by classes constructed here, when needed
        protected void ReadXmlElements(XmlReader reader)
        {
            _value.ReadXml(reader);
        }
        #endregion
        #region also implementing IFieldData to make it work with assignment

        // this could be a FieldPropertyData class implementing IFieldData, but is simpler this way

        /// the key/name
        public string Name
        {
            get { return Key; }
        }

        /// implementation of IFieldData.GetValue, simply return the value; 
        /// settings are not used to get a specific datavalue (like subvalue)
        /// property itself is not required to
        public DataValues.IDataValue GetValue(ICheckSettings settings)
        {
            return Value;
        }

        /// IFieldData.GetDataType returns the datatype of our value
        public DataType GetDataType()
        {
            return Value.DataType;
        }

        /// IFieldData.Assign (bool). In http service any string could have been received, so assigning is 
        /// not guaranteed to succeed. 
        public bool Assign(DataValues.ICoreDataValue value)
        {
            // Assignment can fail on input that does not fit the value type, and then false is
            // returned instead of throwing.
            return _value.TryAssign(value);
        }

        /// Clears the field property
        public void Clear()
        {
            _value.Clear();
        }

        #endregion

        #region Implementation of NamedDataObject

        /// IDataObject.ObjectKind returns the kind of the object
        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.FieldProperty;}
        }

        #endregion
        #region Implementation of IXmlSerializable
        
        /// disused
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// reads a FieldProperty from an XmlReader
        public virtual void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        /// matching the derived classes that a are re-usable, since classes support multiple properties
        /// protected/public virtual to be overwritten if more property elements are required per class
        public virtual bool IsStartElement(System.Xml.XmlReader reader)
        {
            return reader.IsStartElement(XmlStartElementName);
        }

        /// implements IDataXml.ReadXml
        public virtual bool ReadXml(System.Xml.XmlReader reader, bool isOptional)
        {
            if (IsStartElement(reader))
            {
                // The whole element, attributes and children included, is consumed only when the
                // name matches.
                ReadXmlContent(reader);
                return true;
            }
            else if (!isOptional)
            {
                // For a required element that is missing, ReadStartElement with the expected name
                // makes the reader throw.
                reader.ReadStartElement(XmlStartElementName);
            }
            return false;
        }

        /// reads the content of the current element
        protected internal void ReadXmlContent(System.Xml.XmlReader reader)
        {
            // Kept before ReadStartElement, since after it the reader is past this element.
            bool isEmpty = reader.IsEmptyElement;
            ReadXmlAttributes(reader);
            reader.ReadStartElement();
            ReadXmlElements(reader);
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        /// implements IDataXml.WriteXml
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(XmlStartElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }
        #endregion

        /// event to forward value changes (steps in update panel)
        public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> Changed;

        #region ISupportAssign Members

        /// Assigns the value of the source
        public bool Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            bool result = false;
            IDataValueOwner valueSource = source as IDataValueOwner;
            if (valueSource != null)
            {
                // Sources that do not own a value are refused and the method returns false.
                result = Assign(valueSource.GetValue(settings));
            }
            return result;
        }
        #endregion
    }
    /// 
    /// FieldPropertyCollection is an extension on the default interface collection, to implement named lookups
    /// on the collection and process xmlness
    public class FieldPropertyCollection : IdentifiableInterfaceCollection<FieldProperty, IFieldProperty>, IFieldPropertyCollection
    {
        #region Fields

        internal const string xmlElement = "FieldPropertyCollection";

        #endregion
        #region Property definition

        /// when queried if not present is built with
        protected IFieldPropertyDefinitionCollection _definition;

        /// returns whether this collection is for user defined properties
        public bool IsUserDefined
        {
            // With no definitions (a non-datamodel entity) the collection is never user defined,
            // so no events are hooked.
            get { return (_definition != null) && _definition.IsUserDefined; }
        }

        /// set the property collection (only for user defined properties)
        protected internal FieldPropertyCollection(IBasePreparedMetaEntity metaEntity)
            : base(new List<FieldProperty>())
        {
            // Definitions are only taken from a datamodel entity; otherwise _definition stays null
            // and GetItem cannot create properties.
            if (metaEntity.EntityStructure == EntityStructure.Datamodel)
            {
                _definition = (metaEntity as IPreparedDatamodel).FieldProperties;
            }
        }
        #endregion

        #region Dynamic list

        /// Return the item in question, or try to find it in meta information for item and make it  (prepare.cs checked)
        public virtual IFieldProperty GetItem(string name)
        {
            // An existing property is returned first; otherwise it is created from its definition
            // if that name is defined.
            int index = IndexOf(name);
            if (index >= 0)
            {
                return this[index];
            }
            if (_definition != null)
            {
                index = _definition.IndexOf(name);
                if (index >= 0)
                {
                    FieldProperty result = new FieldProperty(_definition[index], IsUserDefined);
                    // It is placed by definition order, not appended, so the order of properties
                    // in the XML follows the definitions.
                    AddAtPosition(result, index);
                    return result;
                }
            }
            return null;
        }

        /// Add method, adds an element to the collection
        public override void Add(IFieldProperty item)
        {
            // Changes of items are only forwarded for user defined collections.
            if (IsUserDefined)
            {
                item.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(item_Changed);
            }
            base.Add(item);
            if (IsUserDefined)
            {
                if (Added != null)  // can be null when constructing views
                {
                    Added(this, item);
                }
            }
        }

        /// used by getitem to create properties at the correct (and xml predictable) position
        internal void AddAtPosition(IFieldProperty item, int definedIndex)
        {
            if (IsUserDefined)
            {
                item.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(item_Changed);
            }
            // The first item can only go at the start.
            if (Count == 0)
            {
                base.Add(item);
            }
            else if (definedIndex == 0)
            {
                Insert(definedIndex, item);
            }
            else
            {
                // Moves past every existing item whose definition comes earlier; for example
                // defined order A,B,C with only A and C present puts B at position 1, between
                // them.
                int i = 0;
                while ((i < Count) && (_definition.IndexOf(this[i].Name) < definedIndex))
                {
                    i++;
                }
                Insert(i, item);
            }
            if (IsUserDefined)
            {
                if (Added != null)  // can be null when constructing views
                {
                    Added(this, item);
                }
            }
        }


        private void item_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        } 
        #endregion

        #region Implementation of IListEx<FieldProperty>

        /// Clear the collection
        public override void Clear()
        {
            if (IsUserDefined)
            {
                // Handlers are detached before the items go, so cleared properties stop raising
                // Changed on this collection.
                foreach (IFieldProperty item in this)
                {
                    ((FieldProperty)item).Changed -= new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(item_Changed);
                }
            }
            base.Clear();
        }

        #endregion
        #region CodedField Properties

        /// Returns true if the collection only contains empty codedfield collections
        internal bool CanBeSkipped(FieldKind fieldKindFilter)
        {
            // True for an empty collection too, in which case nothing is written.
            bool result = true;
            foreach (FieldProperty item in this)
            {
                // The collection can be skipped only if every property can be skipped.
                result = result && item.CanBeSkipped(fieldKindFilter);
            }
            return result;
        }

        /// writes XML for a FieldPropertyCollection element
		public void WriteXml(XmlWriter writer, FieldKind fieldKindFilter)
        {
            // The wrapping element is left out entirely when no property would be written.
            if (!CanBeSkipped(fieldKindFilter))
            {
                writer.WriteStartElement(XmlStartElementName);
                foreach (FieldProperty fp in this)
                {
                    fp.WriteXml(writer, fieldKindFilter);
                }
				writer.WriteEndElement();
            }
        }


        #endregion
        #region IDataXml

        /// reads a FieldPropertyCollection, used from DataField for coded and management fields.
        public bool ReadXml(XmlReader reader, bool isOptional)
        {
            // Cleared first, so the result only holds what was read, or nothing when no element is
            // ahead.
            Clear();
            if (IsStartElement(reader)) {
                bool isEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();
                ReadXmlElements(reader);
                if (!isEmpty)
                {
                    reader.ReadEndElement();
                }
                // True only when the collection element was actually found and read.
                return true;
            }
            else if (!isOptional)
            {
                // A required but missing element makes the reader throw on the expected name.
                reader.ReadStartElement(XmlStartElementName);
            }
            return false;
        }

        /// matching the derived classes that a are re-usable, since classes support multiple properties
        /// protected/public virtual to be overwritten if more property elements are required per class
        public virtual bool IsStartElement(XmlReader reader)
        {
            return reader.IsStartElement(XmlStartElementName);
        }

        /// reading a FieldPropertyCollection, used from DataField for coded and management fields.
        protected void ReadXmlElements(XmlReader reader)
        {
            FieldProperty mp;
            do
            {
                // Each child must name a known property; reading stops at the first element that
                // is not a FieldProperty.
                mp = GetNextItem(reader);
                if (mp != null)
                {
                    mp.ReadXmlContent(reader);
                    Add(mp);
                }
            } while (mp != null);
        }

        /// reads a FieldPropertyCollection, used from DataField for coded and management fields.
        public void ReadXml(XmlReader reader)
        {
            // Reading through this overload treats the element as optional.
            ReadXml(reader, true);
        }
        #endregion

        #region Interface

        /// Returns a new item matching the reader or NULL if none       
        protected FieldProperty GetNextItem(XmlReader reader)
        {
            return FieldProperty.ItemAhead(reader, _definition);
        }

        /// static helper method
        internal static bool ItemAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElement);
        }


        /// method to be overwritten in other constructs to adjust the element name being combined 
        protected string XmlStartElementName
        {
            get { return FieldPropertyCollection.xmlElement; }
        }

        #endregion    
        /// event to forward value changes to DataField, and from DataField to developer - step processing and update control panel
        public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> Changed;

        /// when an item is put in collection the event helps in constructing the property set in update panel
        public event EventHandler<IFieldProperty> Added;
    }

    /// FunctionResult is a nameddataobject implementing IDataValueOwner, so it can be used in CheckQuestion processing
    internal class FunctionResult : NamedDataObject, IDataValueOwner, ISupportEquals, ISupportAssign
    {
        #region Property definition

        internal IFunctionResultDefinition _definition;

        internal FunctionResult(IFunctionResultDefinition definition)
        {
            if (definition == null) throw new ArgumentNullException("definition");

            _definition = definition;
            Meta.Runtime.Types.IValueType valueType = definition.MetaEntity.GetType(definition.TypeName) as Meta.Runtime.Types.IValueType;
            // The definition's type must be a value type; anything else is refused here rather
            // than later.
            if (valueType == null)
            {
                throw new ArgumentException("Datafield should have a value type");
            }
            _value = DataFactory.CreateNotifyChangeDataValue(valueType, true, new Meta.Runtime.Types.SpecialAnswerCollection());
        }

        #endregion
        #region Other attributes

        private DataValues.IDataValue _value;

        #endregion
        #region Implementation of IDataValueOwner

        /// The function result has a value, either answered or not
        public DataValues.IDataValue Value
        {
            get { return _value; }
        }

        #endregion

        #region Implementation of NamedDataObject

        /// Code doc: object key for dictionary lookup
        public override string Key
        {
            get { return _definition.Name; }
        }

        /// Returns the kind of item, as a check if a cast might be valid
        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.FunctionResult; }
        }

        #endregion

        #region Implementation of IFieldData

        /// Access the value
        public DataValues.IDataValue GetValue(ICheckSettings settings)
        {
            return _value;
        }

        /// Return the type of the datavalue
        public DataType GetDataType()
        {
            return _value.DataType;
        }
        #endregion
        #region Implementation of ISupportAssign

        /// Assign a (string) value to a value datavalue; not sucessful on overflow
        public bool Assign(DataValues.ICoreDataValue value)
        {
            // A value out of range of its type is reported as false; other exceptions from Assign
            // still pass through.
            try
            {
                _value.Assign(value);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }

        /// Clears the field property
        public void Clear()
        {
            _value.Clear();
        }

        #endregion
        #region Implementation of ISupportEquals

        /// Method to support expression parsing; returns true if the source has a matching value
        public bool Equals(IDataObject source, ICheckSettings settings)
        {
            IDataValueOwner valueClone = source as IDataValueOwner;
            // False when the source does not own a value; otherwise the values are compared.
            return ((valueClone != null) && Value.Equals(valueClone.GetValue(settings)));
        }

        #endregion
        #region Implementation of ISupportAssign Members

        /// Assigns the value of the source
        public bool Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            bool result = false;
            IDataValueOwner valueSource = source as IDataValueOwner;
            if (valueSource != null)
            {
                result = Assign(valueSource.GetValue(settings));
            }
            return result;
        }
        #endregion
    }
}
