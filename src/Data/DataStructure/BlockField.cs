using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Instrument.Settings;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// A Field object with its own DataBlock, recursivily building a tree of DataObjects, IBlockField can be parallel
    /// </summary>
    /// <remarks>
    /// Note that a TYPE does not technically produces objects in the Data Model, but e.g. block fields in types do.
    /// The term blockfield is used to denote a RECORD, DATARECORD, MAIN block as well as block fields in TYPE definitions
    /// </remarks>
    public class BlockField : Field, IBlockField, IDataBlockOwner, ISupportAssign, ISupportKeep, ISupportEquals
    {
        private IBlockType _blockDefinition;
        private DataBlock _datablock;

        /// <summary>
        /// Constructs a BlockField from a IFieldInformation
        /// </summary>
        /// <param name="parentName">The concatenated object names from the Datablock(-Root) to the direct parent block</param>
        /// <param name="definition">A representation with field information</param>
        /// <param name="blockdef">The block type belonging to this blockfield</param>
        /// <param name="atomicName">The name of the definition if it has its own name, the Name of the definition if no own own or null for anonymous Constructs(value is ignored)</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected internal BlockField(string parentName, IFieldInformation definition, IBlockType blockdef, string atomicName)
            : base(parentName, definition, atomicName)
        {
            if (blockdef == null)
            {
                throw new ArgumentNullException("blockdef");
            }

            // The data block is created before _blockDefinition is assigned. An override of
            // CreateDataBlock or InitDataBlock sees a null block definition.
            _datablock = CreateDataBlock();
            InitDataBlock(_datablock);
            this._blockDefinition = blockdef;
        }

        /// <summary>
        /// Constructs a BlockField from a IFieldDefinition
        /// </summary>
        /// <param name="parentName">The full concatenated object names from the main datablock to the direct parent block declaring this object</param>
        /// <param name="definition">The definition for this object</param>
        /// <param name="blockdef">The block type belonging to this blockfield</param>
        protected internal BlockField(string parentName, IFieldDefinition definition, IBlockType blockdef)
            : this(parentName, definition as IFieldInformation, blockdef, definition.Name)
        {
        }
        #region IBlockField Members

        /// <summary>
        /// Gives the datablock of this blockfield. DataBlock and Columns share interfaces. The datablock is not publicly accessible.
        /// </summary>
        protected internal DataBlock DataBlock
        {
            get { return _datablock; }
        }

        /// <summary>
        /// Creates a new (empty) datablock for this block field. Can be overridden.
        /// </summary>
        /// <returns>The datablock for this blockfield</returns>
        protected virtual DataBlock CreateDataBlock()
        {
            return new DataBlock(this);
        }

        /// <summary>
        /// Initializes the datablock, that is, hooks up the references
        /// </summary>
        /// <param name="dataBlock">The newly created datablock</param>
        protected virtual void InitDataBlock(DataBlock dataBlock)
        {
            // The block shares this field's owner. The MainDataOwner setter propagates later
            // changes to it.
            dataBlock.MainDataOwner = this.MainDataOwner;
            dataBlock.Changed += new EventHandler<FieldChangedEventArgs>(_datablock_Changed);
        }

        /// <summary>
        /// Gets or sets the main data owner (persistent instrument). The datablock will be shared across the fields in the containing block
        /// </summary>
        public override IMainDataOwner MainDataOwner
        {
            get
            {
                return base.MainDataOwner;
            }
            set
            {
                base.MainDataOwner = value;
                // The null guard matters because the base constructor may set the owner before
                // _datablock exists.
                if (this.DataBlock != null)
                {
                    this.DataBlock.MainDataOwner = value;
                }
            }
        }

        /// <summary>
        /// Returns Aggregate status for this block (valid, invalid, missing, not_validated, inconsistent)
        /// </summary>
        /// <returns>The status of the blockfield</returns>
        protected internal ValidationStatus BlockStatus
        {
            get
            {
                return this._datablock.BlockStatus;
            }
        }

        private void _datablock_Changed(object sender, FieldChangedEventArgs e)
        {
            // Any change inside the block is reported upward as a Child change on this field.
            NotifyChange(FieldChangedProperty.Child);
        }

        #endregion

        #region IDataBlockOwner Members

        /// <summary>
        /// Indicates whether this Datablock object has a data child
        /// </summary>
        public bool HasChildren
        {
            get { return _datablock.HasChildren; }
        }

        #endregion

        #region IRuleExecute Members

        /// <summary>
        /// Prepare datablock for checking fields and other rulecomponents at this field (ie tolerant to unanswered fields)
        /// </summary>
        protected internal override void InitExecuteRules()
        {
            base.InitExecuteRules();
        }

        /// <summary>
        /// Updates the route status via the implementing class (e.g. field or block)
        /// </summary>
        protected internal override void UpdatePreviousRouteStatus()
        {
            base.UpdatePreviousRouteStatus();
            _datablock.UpdatePreviousRouteStatus();
        }

        /// <summary>
        /// Handle finishing the execution of rules including answertype and query validation for this object, supporting non-select strategies
        /// </summary>
        protected internal override void EndCheck()
        {
            base.EndCheck();

            // We need to force a 'global' off-route in the case that the previous
            // route status was on-route, because Blaise doesn't keep any
            // fine-grained knowledge of explicit off-route settings, i.e., they
            // are not recorded on the branch's children.
            if (GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true) == RouteStatus.OffRoute)
            {
                if (PreviousStatus != RouteStatus.OffRoute)
                {
                    _datablock.SetOffRoute();
                }
            }
        }

        /// <summary>
        /// Performs actions that must be performed after executing rules were applied recursively to the underlying Meta.Runtime.DataModel.
        /// Finalize execution obtains answer codes, value and out-of-range checks and supoorts non-select strategies
        /// </summary>
        protected internal override void FinalizeExecuteRules()
        {
            base.FinalizeExecuteRules();
            _datablock.FinalizeCheck();
        }

        /// <summary>
        /// Mark this and all underlying objects as OffRoute
        /// </summary>
        protected internal override void SetOffRoute()
        {
            base.SetOffRoute();
            // A block that was already off-route is not walked again.
            if (PreviousStatus != RouteStatus.OffRoute)
            {
                _datablock.SetOffRoute();
            }
        }

        /// <summary>
        /// Returns the new parallel route staus for this object
        /// </summary>
        /// <param name="isActive">Whether the object is a Parallel object at all</param>
        /// <param name="fieldStatus">Preferably one of { OffRoute, Keep, Unspecified }</param>
        /// <returns>one ofe </returns>
        internal override RouteStatus GetParallelRouteStatus(bool isActive, RouteStatus fieldStatus)
        {
            if (isActive)
            {
                return base.GetParallelRouteStatus(isActive, fieldStatus);
            }

            // When inactive, unspecified passes through unchanged. Every other status, off-route
            // too, becomes Keep.
            if (fieldStatus == RouteStatus.Unspecified)
            {
                return fieldStatus;
            }

            //if inactive, H must be KEEP...  I'll also return keep when parent-check is off-route, the normal route will set our datablock offroute
            return RouteStatus.Keep;
        }


        #endregion

        #region IRuleComponent Members

        internal void ExecuteRules(ICheckSettings settings, RouteMethod method, IExpressionCollection actualParameters, RouteStatus statusInBlock)
        {
            // The route for this field is applied before its block's rules run, so the children
            // see the updated status.
            ApplyRouteMethod(method, statusInBlock);
            _datablock.ExecuteRules(settings, actualParameters);
        }

        #endregion

        /// <summary>
        /// Performs actions after clearing the routestatus
        /// </summary>
        protected override void NotifyRouteStatusChanged()
        {
            base.NotifyRouteStatusChanged();
            _datablock.SetJustChanged();
        }
        #region IBlockField Members

        /// <summary>
        /// Obtains object by its local name
        /// </summary>
        /// <param name="name">The local object name</param>
        /// <returns>The object with the specified name or null if not found</returns>
        public IField GetField(string name)
        {
            return _datablock.GetObject(ObjectStructure.Field, name) as IField;
        }

        /// <summary>
        /// Obtains object by its local name
        /// </summary>
        /// <param name="structure">The global or local space</param>
        /// <param name="name">The local object name</param>
        /// <param name="mustExist">If true, throw exception when not found</param>
        /// <returns>The object with the specified name or null if not found</returns>
        internal INamedDataObject GetObject(ObjectStructure structure, string name, bool mustExist = true)
        {
            return _datablock.GetObject(structure, name, mustExist);
        }

        /// <summary>
        /// Obtains object (field or block field) by its local name
        /// </summary>
        /// <param name="name">The expression representing the name</param>
        /// <param name="checkSettings">The active check settings</param>
        /// <param name="involvedfields">The collection containing involved field during evaluation</param>
        /// <param name="rootContext">The complete root context</param>
        /// <returns>The requested object</returns>
        internal IDataObject GetObject(INameExpression name, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields, DataBlock rootContext)
        {
            return _datablock.GetObject(name, checkSettings, involvedfields, rootContext);
        }

        /// <summary>
        /// Obtains Check by its local name
        /// </summary>
        /// <param name="name">The local object name</param>
        /// <returns>The check with the specified name or null if not found</returns>
        public ICheck GetCheck(string name)
        {
            return _datablock.GetObject(ObjectStructure.Check, name) as ICheck;
        }

        #endregion

        /// <summary>
        /// Prepares the field for loading of checkinformation.
        /// </summary>
        protected internal override void ForgetCheckInformation()
        {
            base.ForgetCheckInformation();
            _datablock.ForgetCheckInformation();
        }

        #region IDataStructure Members

        /// <summary>
        /// Write fields of this blockfield to the stream, supporting XmlRecordWriteMode.HierarchicalRecord
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        /// <param name="mode">Hierarchical</param>
        /// <param name="kind">Fields/Checks/Both</param>
        /// <param name="fieldKindFilter">The field kind(s) that indicate whether individual fields should be written to xml</param>
        public override void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
        {
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                base.WriteXml(writer, mode, kind, fieldKindFilter);
            }
            else
            {
                // A field is written only when all its kind flags lie within the filter.
                if ((fieldKindFilter & this.Definition.FieldKind) == this.Definition.FieldKind)
                {
                    WriteXmlElements(writer, mode, kind, fieldKindFilter);
                }
            }
        }

        /// <summary>
        /// Writes children of this datablock to the stream
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        /// <param name="mode">Hierarchical/fixed part/fixed part check</param>
        /// <param name="kind">Field/Check/Both</param>
        /// <param name="fieldKindFilter">The field kind(s) that indicate whether individual fields should be written to xml</param>
        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
        {
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                base.WriteXmlElements(writer, mode, kind, fieldKindFilter);
                _datablock.WriteXml(writer);
            }
            else
            {
                if (this.HasChildren)
                {
                    // Checks are written only when checks are requested. Fields are always
                    // written, with the same kind passed on.
                    if (kind == DataObjectKind.Check)
                    {
                        this.Checks.WriteXml(writer, mode);
                    }
                    Fields.WriteXml(writer, mode, kind, fieldKindFilter);
                }
            }
        }

        /// <summary>
        /// Read fields of this blockfield from the stream, supporting XmlRecordWriteMode.HierarchicalRecord
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        /// <param name="isValidated">Is the data file validated</param>
        /// <param name="rulesChecksumChanged">Where the rules changed?</param>
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);

            // The nested block data is always written in hierarchical mode, so it is always read.
            _datablock.ReadXml(reader, rulesChecksumChanged);
        }

        /// <summary>
        /// Fixup method for restoring non-serialized fields after object loading
        /// </summary>
        protected internal override void FinalizeReadXml()
        {
            base.FinalizeReadXml();
            _datablock.FinalizeReadXml();
        }

        #endregion

        #region IDataStructure2 Members

        /// <summary>
        /// Gets all (field and BlockField) objects within this blockfield
        /// </summary>
        /// <value>All IDataObjects of this blockfield</value>
        public IFieldCollection Fields
        {
            get { return _datablock.Fields; }
        }

        /// <summary>
        /// Gets all checks within this block field
        /// </summary>
        /// <value>All IBaseChecks of this blockfield</value>
        public ICheckCollection Checks
        {
            get { return _datablock.Checks; }
        }

        /// <summary>
        /// Gets all Groups within this block field
        /// </summary>
        /// <value>All Groups of this blockfield</value>
        public IGroupCollection Groups
        {
            get { return _datablock.Groups; }
        }

        #endregion

        #region INamedMetaObject

        /// <summary>
        /// Gets the object name
        /// </summary>
        public string Name
        {
            get
            {
                return this.FullName;
            }
        }

        #endregion

        #region IDataBlockOwner Members

        IObjectScope IDataBlockOwner.Definition
        {
            get { return _blockDefinition; }
        }

        #endregion

        /// <summary>
        /// Update the InstrumentDefinition, e.g. used by the questionnaire session
        /// </summary>
        /// <param name="definition">Specify InstrumentDefinition if available</param>
        /// <param name="baseType">The cached type if available</param>
        protected internal override void UpdateDefinition(IFieldInformation definition, IBaseType baseType)
        {
            base.UpdateDefinition(definition, baseType);

            if (baseType is IBlockType)
            {
                this._blockDefinition = baseType as IBlockType;
            }

            // The block is switched after the definition is updated, so it picks up the new block
            // type.
            _datablock.SwitchMode();
        }

        #region Assignment and equality

        /// <summary>
        /// Assigns a value to an IDataObject, if possible, returns true if the assignment took place
        /// </summary>
        /// <param name="source">Object from which the value is taken. If null, resets field</param>
        /// <param name="settings">Any Settings, e.g. for default behaviour on assignment or DontPerformEditchecksTrigger</param>
        /// <param name="applyKeep">At ANSWERTYPE/REFERENCE fields (Not BLOCKFIELD), issues a KEEP for this field</param>
        /// <returns>Returns true when any fields in Source matched this instance's fields or this source had no fields</returns>
        /// <remarks>Usually, it is the caller's responsibility to suppress checks, by checking the setting y</remarks>
        protected internal virtual bool DoAssign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            bool ok = false;
            if (source is BlockField)
            {
                ok = true;
                //get each field from source
                foreach (Field sourceField in (((BlockField)source).Fields))
                {
                    //have our own object assign, in client qdatamodels nested objects are of another type...
                    ok &= (GetField(sourceField.LocalName) as ISupportAssign).Assign(sourceField, settings,
                                                                applyKeep == KeepUsage.Recursively ? applyKeep : KeepUsage.None);
                }
                if (applyKeep != KeepUsage.None)
                {
                    (this as ISupportKeep).Keep(settings);
                }
            }
            return ok;
        }

        bool ISupportAssign.Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
        {
            return DoAssign(source, settings, applyKeep);
        }

        void ISupportKeep.Keep(CheckSettings settings)
        {
            //must return for mvf indices or blocks with a resource fields...
            if (_datablock.Parameters == null || _datablock.Parameters.Count == 0)
            {
                ApplyRouteMethod(RouteMethod.Design, RouteStatus.Keep);
            }
        }

        /// <summary>
        /// Returns true if this DataObject object is equal to a source, taking it's value into account
        /// </summary>
        /// <param name="source">Object from which the value is compared with the value of this one</param>
        /// <param name="settings">Any Settings, e.g. trims specified on field designer</param>
        /// <returns>Returns true if the value of this IDataObject is equal to the value of the 
        /// source IDataObject with respect to the settings</returns>
        protected internal virtual bool DoEquals(IDataObject source, ICheckSettings settings)
        {
            if (source is BlockField)
            {
                // get each field from source

                bool ok = true;

                foreach (Field sourceField in (((BlockField)source).Fields))
                {
                    if (!(GetField(sourceField.LocalName) as ISupportEquals).Equals(sourceField, settings))
                    {
                        return false;
                    }
                }
                return ok;
            }
            // A source that is not a BlockField is never equal.
            return false;
        }

        bool ISupportEquals.Equals(IDataObject source, ICheckSettings settings)
        {
            return DoEquals(source, settings);
        }

        #endregion

        /// <summary>
        /// Obtains the Answer Status of this field. That is, whether it is missing, valid or invalid
        /// </summary>
        /// <param name="settings">The active Check Settings</param>
        /// <returns>The answer status of this field. That is, whether it is missing, valid or invalid</returns>
        public override AnswerStatus GetAnswerStatus(ICheckSettings settings)
        {
            AnswerStatus fieldstatus = AnswerStatus.Response;
            if (this.HasChildren)
            {
                foreach (IField child in this.Fields)
                {
                    AnswerStatus childstatus = ((Field)child).GetAnswerStatus(settings);
                    // Invalid wins at once, Missing otherwise, and None if all children are
                    // answered. For example, [Valid, Missing, Valid] gives Missing.
                    switch (childstatus)
                    {
                        //we can return here
                        case AnswerStatus.Invalid:
                            return AnswerStatus.Invalid;

                        //With Missing, we can continue, if any field is invalid, we return Invalid
                        case AnswerStatus.Empty:
                            fieldstatus = AnswerStatus.Empty;
                            break;
                    }
                }
            }
            return fieldstatus;
        }

        /// <summary>
        /// Clears the blockfield itself and all underlyings BlockFields and DataFields, also setting all checks to Relevant
        /// </summary>
        public override void ClearData()
        {
            _datablock.ClearData();
        }

        /// <summary>
        /// Obtains field by its global id
        /// </summary>
        /// <remarks>May be used if GetField(string fullname) raises exceptions or other, when depending reasons/clients in system requires it</remarks>
        public IField GetFieldByID(string id)
        {
            return _datablock.GetObjectByID(ObjectStructure.Field, id) as IField;
        }

        /// <summary>
        /// Obtains check by its global id
        /// </summary>
        /// <remarks>May be used if GetCheck(string fullname) raises exceptions or other, when depending reasons/clients in system requires it</remarks>
        public ICheck GetCheckByID(string id)
        {
            return _datablock.GetObjectByID(ObjectStructure.Check, id) as ICheck;
        }


        /// <summary>
        /// Returns all direct child fields.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IField> GetDirectFields()
        {
            return new PritaNor.Blaise.Shared.Collections.PredicateEnumerable<IField>(delegate(IField f)
                {
                    // Fields that belong to a group are excluded, leaving only ungrouped children.
                    return (f as Field).ParentGroup == null;
                },
                this.Fields);
        }

        /// <summary>
        /// Returns all direct child groups.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IGroup> GetDirectGroups()
        {
            // A block without groups gives null, not an empty sequence.
            return (this.Groups != null) ? new PritaNor.Blaise.Shared.Collections.PredicateEnumerable<IGroup>(delegate(IGroup g)
                {
                    return (g as Group).ParentGroup == null;
                },
                this.Groups) : null;
        }

        /// <summary>
        /// Returns the field with the specified name, if it exists
        /// </summary>
        /// <param name="name">The name of the block-field to search for.</param>
        /// <param name="field">Out parameter indicating the found field.</param>
        public bool TryGetField(string name, out IField field)
        {
            // An empty name returns false without a lookup. Otherwise the lookup is called with
            // mustExist false, so a missing name returns false instead of throwing.
            if (string.IsNullOrEmpty(name))
            { 
                field = null;
            }
            else
            {
                field = this._datablock.GetObject(ObjectStructure.Field, name, false) as IField;
            }
            return field != null;
        }
    }
}
