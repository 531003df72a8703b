/*
 * Holds one data field of a record. It wraps a change-notifying value and keeps the field's failed
 * checks, its last out-of-range value, its edit-mode flags and optional lookup information, and it
 * reads and writes all of these as XML. Change events from the value clear the stored out-of-range
 * value and are passed on through NotifyChange. Changes to the field properties are passed on the
 * same way when that collection is user defined. Route status, answer status and field properties
 * together decide whether the field is written, whether it reports a route error, and which value
 * readers see.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;


namespace PritaNor.Blaise.Data.DataStructure
{
    public class DataField : Field, IDataField, IDataValueOwner, ISupportAssign, ISupportKeep, ISupportEquals
    {
        /// <summary>
        /// Stays null until a constructor given a value type, or SetDataType, creates it. Most
        /// members use it without a null check.
        /// </summary>
        private NotifyOutOfRangeDataValue _value;
        private FailedCheckCollection _failedChecks;
        /// <summary>
        /// Set by the OutOfRangeValueAssigned handler and cleared by every later Changed event of
        /// the value.
        /// </summary>
        private ICoreDataValue _outOfRangeValue;
        /// <summary>
        /// Flags: Check adds RequestValue, the LookupInformation setter adds Lookup, and
        /// InitExecuteRules resets them to Default.
        /// </summary>
        private EditMode _editMode;
        private LookupInformation _lookupInformation;
        /// <summary>
        /// Created lazily by the FieldProperties getter and still null when no definition exists,
        /// so the write and clear paths check it before use.
        /// </summary>
        protected FieldPropertyCollection _fieldProperties; 
        private enum SpecialAnswerAllowed
        {
            NotDetermined,
            Allow,
            Disallow
        }

        private const string xmlElementName = "Field";
        private const string xmlFullNameName = "Name";
        private const string xmlStatusName = "Status";
        private const string xmlAnswerStatusName = "AnswerStatus";
        private const string xmlSpecialAnswerName = "SpecialAnswer";
        private const string xmlDataTypeName = "DataType";
        private const string xmlValueName = "Value";
        private const string xmlTextName = "Text";
        private const string xmlEditMode = "EditMode";

        /// <summary>
        /// Leaves _value null. SetDataType, or ReadTypeStructure during XML reading, must create it
        /// before the value is used.
        /// </summary>
        protected internal DataField(string fullName) : base(fullName) 
        {
            _failedChecks = new FailedCheckCollection(this);
        }

        protected internal DataField(string fullName, DataType datatype) : base(fullName)
        {
            _failedChecks = new FailedCheckCollection(this);
            SetDataType(datatype);
        }

        protected internal DataField(string parentName, IFieldInformation definition, IValueType valueType, string atomicName) : 
            base(parentName, definition, atomicName)
        {
            _failedChecks = new FailedCheckCollection(this);

            // The value is built from the value type, so a missing one is rejected here instead of
            // leaving _value null.
            if (valueType == null)
                throw new ArgumentException("Datafield should have a value type");

            _value = CreateDataValue(definition,valueType);            

            // Hooked only after _value exists, so out-of-range and change events reach this field
            // from the start.
            AddEventHandler();
        }

        protected internal DataField(string parentName, IFieldDefinition definition, IValueType valueType) : 
            this(parentName, definition, valueType, ((IObjectDefinition)definition).Name) 
        {
        }

        public virtual NotifyOutOfRangeDataValue CreateDataValue(IFieldInformation definition, IValueType valueType)
        {
            // With a definition, the value gets the definition's special answer settings; without
            // one, the factory overload without those settings is used.
            if (definition != null)
                return DataFactory.CreateNotifyChangeDataValue(valueType, definition.SpecialAnswerSettings);
            
            return  DataFactory.CreateNotifyChangeDataValue(valueType);
        }

        protected internal override void UpdateDefinition(IFieldInformation definition, IBaseType baseType)
        {
            base.UpdateDefinition(definition, baseType);

            // Re-applies the new definition's special answer settings to the existing value
            // instead of replacing it, so the value and its event handlers stay in place.
            _value.UpdateAllowedSpecialAnswers(definition.SpecialAnswerSettings);
        }

        protected internal virtual void SetDataType(DataType datatype)
        {
            // Only the first call creates the value. Later calls keep the existing value and its
            // data type, so the handlers are attached once.
            if (_value == null)
            {
                _value = DataFactory.CreateNotifyChangeDataValue(datatype);
                AddEventHandler();
            }
        }
        
        protected internal override void ForgetCheckInformation()
        {
            base.ForgetCheckInformation();

            _failedChecks.Clear();
        }

        private void AddEventHandler()
        {
            _value.Changed += _value_Changed;
            _value.OutOfRangeValueAssigned += _value_OutOfRangeValueAssigned;
        }

        private void _value_OutOfRangeValueAssigned(object sender, OutOfRangeEventArgs e)
        {
            // Null arguments are ignored, and the previous out-of-range value is kept.
            if (e != null)
                _outOfRangeValue = e.OutOfRangeValue;
        }

        void _value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // After any change, OutOfRangeValue is null until the next OutOfRangeValueAssigned
            // event.
            _outOfRangeValue = null; 
            NotifyChange(FieldChangedProperty.Value);
        }

        #region IDataField Members

        public IDataValue Value
        {
            get { return _value; }
        }

        public IFailedCheckCollection FailedChecks
        {
            get { return _failedChecks; }
        }

        public virtual IFieldPropertyCollection FieldProperties
        {
            get 
            {
                // Built on first access. While Definition is null the getter returns null, and it
                // tries again on later calls.
                if (_fieldProperties == null && Definition != null)
                {
                    _fieldProperties = new FieldPropertyCollection(((IMetaEntityItem)Definition).MetaEntity);

                    // Only a user-defined collection has its changes forwarded as FieldProperty
                    // changes of this field.
                    if (_fieldProperties.IsUserDefined)
                        _fieldProperties.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(_fieldProperties_Changed);
                }
                
                return _fieldProperties; 
            }
        }

        private void _fieldProperties_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyChange(FieldChangedProperty.FieldProperty);  
        }


        #endregion

        protected internal override void InitExecuteRules()
        {            
            base.InitExecuteRules();

            // Edit mode and lookup information belong to one run of the rules, so both are dropped
            // here.
            _editMode = EditMode.Default;
            _lookupInformation = null;
        }

        private SpecialAnswerAllowed GetSpecialAnswerAllowed(string specialAnswerName)
        {
            // Reads _definition without a null check, so it needs a definition. It returns only
            // Allow or Disallow.
            if (_definition.SpecialAnswerSettings.IsAllowed(specialAnswerName))
                return SpecialAnswerAllowed.Allow;

            return SpecialAnswerAllowed.Disallow;
        }

        public bool IsRequired
        {
            // A field without a definition counts as not required.
            get { return _definition != null && _definition.IsRequired; }
        }

        #region Internal Members

        internal void ClearFailedChecks()
        {
            _failedChecks.Clear();
        }

        internal void AddFailedCheck(BaseCheck check)
        {
            _failedChecks.Add(check);
        }

        internal void RemoveFailedCheck(BaseCheck check)
        {
            _failedChecks.Remove(check);
        }

        protected internal override void FinalizeReadXml()
        {
            base.FinalizeReadXml();

            _failedChecks.FinalizeReadXml();
        }
       
        internal void Check(RouteMethod method, RouteStatus statusInBlock)
        {
            ApplyRouteMethod(method, statusInBlock);

            // Only FillSomething adds RequestValue. Because the flag is or-ed in, it stays until
            // InitExecuteRules, even when later calls use other methods.
            if (method == RouteMethod.FillSomething)
                _editMode |= EditMode.RequestValue;
        }
        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion

        #region ReadXml

        protected internal virtual void ReadTypeStructure(XmlReader reader)
        {
            // Runs only while no value exists. The DataType attribute is then required and parsed
            // case-insensitively with Enum.Parse, which throws on a name that is not a member.
            if (_value == null)
            {
                string datatype = reader.GetAttribute(xmlDataTypeName);

                if (string.IsNullOrEmpty(datatype))
                    throw new ArgumentException ("No datatype specified for datafield");
                    
                SetDataType((DataType)Enum.Parse(typeof(DataType), datatype, true));
            }
        }

        protected internal override void  ReadXmlAttributes(XmlReader reader, bool isValidated)
        {
            base.ReadXmlAttributes(reader, isValidated);

            // Runs before ReadXmlElements, so _value exists when that method calls _value.ReadXml.
            ReadTypeStructure(reader);

            // The edit mode is read only for validated records. A missing attribute means Default;
            // otherwise the integer is cast to the flags, so "3" gives the flags with values 1 and
            // 2.
            if(isValidated)
            {
                string editMode = reader.GetAttribute(xmlEditMode);

                if( string.IsNullOrEmpty(editMode))
                    _editMode = EditMode.Default;
                else
                    _editMode = (EditMode)XmlConvert.ToInt32(editMode);
            }
        }

        /// <summary>
        /// Reads in the order WriteXmlElements writes: value, optional field properties, then, for
        /// validated records, failed checks and lookup information.
        /// </summary>
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);

            _value.ReadXml(reader, true);

            if (FieldPropertyCollection.ItemAhead(reader))
                (FieldProperties as FieldPropertyCollection).ReadXml(reader);
            
            if (isValidated)
            {
                _failedChecks.ReadXml(reader);

                // Lookup information is read only when the edit mode read from the attributes has
                // the Lookup flag, so attributes must be read first.
                if((EditMode & EditMode.Lookup) == EditMode.Lookup)
                {
                    _lookupInformation = new LookupInformation(this);
                    _lookupInformation.ReadXml(reader);
                }
            }
        }

        #endregion ReadXml

        #region WriteXml
        
        string ValueAsString { get { return DataValues.Convert.ToXml(_value); } }

        protected internal override void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter)
        {
          base.WriteXmlAttributes(writer, mode, fieldKindFilter);

          // Modes other than HierarchicalRecord write the data type, so ReadTypeStructure can
          // rebuild the value. Hierarchical mode writes the edit mode instead and leaves it out
          // when it is Default, which reading maps back to Default.
          if (mode != XmlRecordWriteMode.HierarchicalRecord)
          {
            writer.WriteAttributeString(xmlDataTypeName, Enum.GetName(typeof(DataType), _value.DataType));
          } 
          else
          {
            if (_editMode != EditMode.Default)
              writer.WriteAttributeString(xmlEditMode, XmlConvert.ToString((int)_editMode));
          }

        }

        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
        {
            base.WriteXmlElements(writer, mode, kind, fieldKindFilter);

            _value.WriteXml(writer, mode == XmlRecordWriteMode.HierarchicalRecord);

            if (_fieldProperties != null)
              _fieldProperties.WriteXml(writer, fieldKindFilter);

            // Failed checks and lookup information are written only in hierarchical mode, matching
            // the validated branch of ReadXmlElements.
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                _failedChecks.WriteXml(writer);

                if ((EditMode & EditMode.Lookup) == EditMode.Lookup && LookupInformation != null)
                    _lookupInformation.WriteXml(writer);
            }
        }

        protected virtual bool CanBeSkipped
        {
          get
          {
            // True only when the runtime route status is OffRoute or Unspecified and the value is
            // Empty.
            RouteStatus routeStatus = GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true);

            return (routeStatus == RouteStatus.OffRoute || routeStatus == RouteStatus.Unspecified) && Value.AnswerStatus == AnswerStatus.Empty;
          }
        }
       
        private bool FieldPropertiesCanBeSkipped(FieldKind fieldKindFilter)
        {
          // A collection that was never created holds nothing to write, so it counts as skippable.
          if (_fieldProperties == null)
          {
            return true;
          }
          else
          {
            return _fieldProperties.CanBeSkipped(fieldKindFilter);
          }
        }

        public override void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
        {
            // With kind Check every field is skipped. Otherwise a primary key field is always
            // written, and other fields go through the mode rules and the field kind filter.
            bool skipField = (kind == DataObjectKind.Check);

            // The kind filter below keeps a field only when all its kind bits are in the filter. A
            // DataField passes the filter DataField|AuxField but is skipped under AuxField alone.
            if (!IsPrimaryKeyField)
            {
                switch (mode)
                {
                    case XmlRecordWriteMode.RelevantData:
                        // Relevant data leaves out empty fields unless their field properties
                        // still need writing.
                        skipField |= Value.AnswerStatus == AnswerStatus.Empty && FieldPropertiesCanBeSkipped(fieldKindFilter);
                        break;
                    case XmlRecordWriteMode.HierarchicalRecord:
                        skipField |= CanBeSkipped && FieldPropertiesCanBeSkipped(fieldKindFilter);
                        break;
                    case XmlRecordWriteMode.OnRouteData:
                        // && binds tighter than ||, so an off-route field is always skipped. An
                        // on-route field is skipped only when it is empty and its properties are
                        // skippable.
                        skipField |= RouteStatus == RouteStatus.OffRoute || Value.AnswerStatus == AnswerStatus.Empty && FieldPropertiesCanBeSkipped(fieldKindFilter);
                        break;
                }
                // Skip a field that does not match the field kind filter
                skipField |= !((Definition.FieldKind & fieldKindFilter) == Definition.FieldKind);
            }
            
            if (!skipField)
            {
                base.WriteXml(writer, mode, kind, fieldKindFilter);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes with all data, field kind, and both data and auxiliary field kinds allowed.
            WriteXml(writer, XmlRecordWriteMode.AllData, DataObjectKind.Field, FieldKind.DataField | FieldKind.AuxField);
        }

     
        #endregion

        #region ISupportValue Members
        IDataValue IDataValueOwner.GetValue(ICheckSettings settings)
        {
            // An off-route field, judged by the settings' expression route source, yields a fresh
            // value of its data type instead of its stored answer.
            RouteStatus status = GetRouteStatus(settings.ExpressionRouteInformationSource, false);
            if (status == RouteStatus.OffRoute)
                return ValueFactory.CreateValue(Value.DataType);

            return Value;
        }

        protected internal virtual bool DoAssign(ICoreDataValue value)
        {
            // The result is TryAssign's success flag. Subclasses can override this to change how
            // assignment works.
            return _value.TryAssign(value);
        }

        bool IDataValueOwner.Assign(ICoreDataValue value)
        {
            return DoAssign(value);
        }

        public ICoreDataValue OutOfRangeValue
        {
            get { return _outOfRangeValue; }
        }

        #endregion
       
        public void Clear()
        {
            // Only the answer status is set to Empty. GetAnswerStatus and the XML skip rules then
            // treat the field as empty.
            _value.AnswerStatus = AnswerStatus.Empty;
        }

        #region ISupportAssign Members
        bool ISupportAssign.Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            bool result = false;
            IDataValueOwner sourceValue = source as IDataValueOwner;
            // A source that holds no value returns false, and keep is not applied. Otherwise keep
            // follows the assignment whether or not it succeeded.
            if (sourceValue != null)
            {
                result = ((IDataValueOwner)this).Assign(sourceValue.GetValue(settings));
                if (applyKeep != KeepUsage.None)
                    ((ISupportKeep)this).Keep(settings);
            }
            return result;
        }
        #endregion

        #region ISupportKeep Members
        void ISupportKeep.Keep(CheckSettings settings)
        {
            // Keeping re-applies routing with FillCalculatedField and the Keep status.
            ApplyRouteMethod(RouteMethod.FillCalculatedField, RouteStatus.Keep);
        }
        #endregion

        #region ISupportEquals Members
        bool ISupportEquals.Equals(IDataObject source, ICheckSettings settings)
        {
            IDataValueOwner sourceValue = source as IDataValueOwner;
            // Both sides go through GetValue, so an off-route field compares as a fresh value
            // rather than by its stored answer.
            return sourceValue != null && ((IDataValueOwner)this).GetValue(settings).Equals(sourceValue.GetValue(settings));
        }
        #endregion

        public bool HasRouteError()
        {
            RouteErrorCause cause;
            return HasRouteError(out cause);
        }

        public bool HasRouteError(out RouteErrorCause cause)
        {
            return HasRouteError(false, out cause);
        }
        
        public bool HasRouteError(bool ignoreActiveParallel)
        {
            RouteErrorCause cause;
            return HasRouteError(ignoreActiveParallel, out cause);
        }

        public bool HasRouteError(bool ignoreActiveParallel, out RouteErrorCause cause)
        {
            // An answered field is an error only when off route. An empty required field is an
            // error when its route is Ask, or, when active parallels are ignored, when CanBeAsked
            // holds. An empty, non-required field is an error only for a primary key while the
            // active parallel kind is PrimaryKey. Empty cases keep the cause EmptyButRequired.
            cause = RouteErrorCause.EmptyButRequired;

            if (Value.AnswerStatus != AnswerStatus.Empty)
            {
                cause = RouteErrorCause.AnsweredButOffRoute;
                return RouteStatus == RouteStatus.OffRoute;
            }
            
            if (IsRequired)
            {
                if (ignoreActiveParallel)
                    return CanBeAsked(MainDataOwner.CheckSettings.ReachabilityRouteInformationSource);
                else
                    return RouteStatus == RouteStatus.Ask;
            }

            return IsPrimaryKeyField && MainDataOwner.CheckSettings.ActiveParallelKind == ParallelKind.PrimaryKey;
        }

        public string Name { get { return FullName; } }

        public DataType GetDataType()
        {
            return _value.DataType;
        }

        public EditMode EditMode
        {
            get { return _editMode; }
        }

        public ILookupInformation LookupInformation 
        {
            get { return _lookupInformation; }
            // A non-null value adds the Lookup flag, which stays until InitExecuteRules even if
            // the information is later set to null.
            protected internal set
            {
                _lookupInformation = value as LookupInformation;

                if (value != null)
                    _editMode = _editMode | EditMode.Lookup;
            }
        }

        public void SetLookupRecord(IEnumerable<IFieldData> lookupData)
        {
            // Does nothing unless the data, the lookup information and its External part all
            // exist; after delegating, it reports a value change.
            if (lookupData != null && LookupInformation != null && _lookupInformation.External != null)
            {
                _lookupInformation.External.SetLookupRecord(lookupData, this);
                NotifyChange(FieldChangedProperty.Value);
            }
        }


        public override AnswerStatus GetAnswerStatus(ICheckSettings settings)
        {
            // Goes through GetValue, so an off-route field reports the status of a fresh value
            // rather than its stored answer.
            return ((IDataValueOwner)this).GetValue(settings).AnswerStatus;
        }


        public override void ClearData()
        {
            Clear();

            // Field properties are cleared only if they were ever created.
            if (_fieldProperties != null)
            {
                _fieldProperties.Clear();
            }
        }

        public bool IsPrimaryKeyField
        {
            // A field counts as a primary key exactly when it has a related parallel.
            get { return RelatedParallel != null; }
        }

        public bool IsVisited
        {
            get
            {
                // Uses the FieldProperties getter, so the collection is created here when missing.
                int index = FieldProperties.IndexOf("IsVisited");

                if (index >= 0)
                {
                    IEnumerationValue visited = ((IPropertyData)_fieldProperties[index]).Value as IEnumerationValue;
                    // Visited only when the property holds an enumeration value with a Response
                    // status and the integer value 1.
                    return visited != null && visited.AnswerStatus == AnswerStatus.Response && ((IDataValue<int>)visited).Value == 1;
                }

                return false;
            }
        }

    }
}
