/*
 * Holds the runtime data of one datamodel block and runs that block's rules over it. Child
 * collections (fields, checks, groups, parameters, externals, locals, function results) are
 * created lazily from the owner's Definition and stored by ObjectStructure. Meta expressions and
 * names are resolved against those children. Rule statements (routes, ifs, for loops, assignments,
 * checks, procedure calls, lookups, piping) run in order, set route states and derive a block
 * ValidationStatus. State is written to and read from XML. The check mode moves from None to
 * Checking in InitExecuteRules and to Checked in FinalizeCheck or SetOffRoute. Change events from
 * the field and check collections set the just-changed flag, which makes the next ExecuteRules run
 * the statements again.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
	using System;
	using System.Collections.Generic;
	using PritaNor.Blaise.Alien.Shared;
	using PritaNor.Blaise.Data.Shared;
	using PritaNor.Blaise.Instrument.Settings;
	using PritaNor.Blaise.Meta.Runtime;
	using PritaNor.Blaise.Meta.Runtime.Expressions;
	using PritaNor.Blaise.Meta.Runtime.Procedures;
	using PritaNor.Blaise.Meta.Runtime.RoutePaths;
	using PritaNor.Blaise.Meta.Runtime.Statements;
	using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Meta.Runtime.Types;
	using PritaNor.Blaise.Data.DataStructure.ComputableFunctions;
	using PritaNor.Blaise.Data.DataValues;
	using MetaExpressions = PritaNor.Blaise.Meta.Runtime.Expressions;
	using IKeyAssignment = PritaNor.Blaise.Meta.Runtime.Statements.IKeyAssignment;
	using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;

    public partial class DataBlock : INotifyFieldChange
	{
		#region Fields
		/// <summary>
		/// Supplies Definition and Name. It is set only in the constructor, which rejects null, so
		/// every getter that goes through it can rely on it.
		/// </summary>
		private IDataBlockOwner _owner;
		
		/// <summary>
		/// Starts as None, becomes Checking in InitExecuteRules and Checked in FinalizeCheck or
		/// SetOffRoute. New children are added with this mode, and GuaranteeChildren raises Changed
		/// for newly created children only when it is not None.
		/// </summary>
		private CheckMode _checkmode;

		/// <summary>
		/// Reset to NotChecked at the start of a rule run. Failed checks and the field scan in
		/// DetermineBlockStatus raise it; once it is Dirty, no update path changes it further.
		/// </summary>
		private ValidationStatus _blockStatus;

		private DataBlock _parent;

		/// <summary>
		/// Stack of the IF conditions that enclose the statement now running; it is handed to each
		/// check in CheckBaseCheck. It is created fresh in InitExecuteRules, so it is null until
		/// the first rule run.
		/// </summary>
		private Stack<Condition> _conditions;
		
		/// <summary>
		/// Works together with _isNotified: NotifyChange sets both and raises Changed only while
		/// they are not both set, so repeated changes raise a single event until ClearJustChanged
		/// resets the pair.
		/// </summary>
		private bool _isJustChanged;

		/// <summary>
		/// True only while ReadXml runs. It makes NotifyChange do nothing, so loading stored data
		/// neither marks the block changed nor raises Changed.
		/// </summary>
		private bool _isReading;

		private bool _isNotified;

		/// <summary>
		/// Records which child set the last CreateChildren call asked for. All means parameters,
		/// externals, locals and function results exist as well; None means no children have been
		/// created yet.
		/// </summary>
		private ChildStatus _childStatus;
        /// <summary>
        /// Set when FinalizeCheck completes and cleared by UpdatePreviousRouteStatus. It is
        /// persisted only while the block is Checked.
        /// </summary>
        private bool _isUnstable;
        
        /// <summary>
        /// Null until the first GuaranteeChildren and again after reading an empty XML element;
        /// HasChildren simply tests it. A key is present only for collections that
        /// CreateChildCollection returned as non-null.
        /// </summary>
        private Dictionary<ObjectStructure, INamedDataObjectCollection> _children;
		#endregion

		#region Constants
		/// <summary>
		/// Element and attribute names shared by the writer and the reader; a change here must be
		/// made on both sides, or stored data no longer loads.
		/// </summary>
		private const string xmlElementName = "DataBlock";
		private const string xmlBlockStatus = "BlockStatus";
		private const string xmlCheckMode = "CheckMode";
		private const string xmlIsJustChanged = "IsJustChanged";
        private const string xmlIsUnstable = "IsUnstable";
        #endregion

		/// <summary>
		/// Gets a value indicating whether this instance is just changed. Protected internal use.
		/// </summary>
		protected internal bool IsJustChanged
		{
			get { return this._isJustChanged; }
		}

		/// <summary>
		/// Sets just changed to true.
		/// </summary>
		protected internal void SetJustChanged()
		{
			this._isJustChanged = true;
		}

		/// <summary>
		/// Resets _isNotified together with the flag, so the next change after a completed check
		/// raises Changed again.
		/// </summary>
		private void ClearJustChanged()
		{
			this._isJustChanged = false;
			this._isNotified = false;
		}

		/// <summary>
		/// Gets the definition of this instance as <see cref="IObjectScope"/>.
		/// </summary>
		protected internal IObjectScope Definition
		{
			// Not cached: every access asks the owner, so the block always sees the owner's
			// current definition.
			get { return this._owner.Definition; }
		}

		/// <summary>
		/// Gets the name of the owner of this block.
		/// </summary>
		protected internal virtual string OwnerName
		{
			get { return this._owner.Name; }
		}

		/// <summary>
		/// Gets the owner of this block.
		/// </summary>
		protected internal IDataBlockOwner Owner
		{
			get { return this._owner; }
		}

		protected internal DataBlock Parent
		{
			get { return this._parent; }
			set { this._parent = value; }
		}

		/// <summary>
		/// Gets the block status of this datablock.
		/// </summary>
		protected internal ValidationStatus BlockStatus
		{
			get { return this._blockStatus; }
		}

		/// <summary>
		/// Null when MainDataOwner is not a HierarchicalDataRecord. RecordFunction evaluation and
		/// GetWcfServiceClientProxyProvider use it without a null test.
		/// </summary>
		internal HierarchicalDataRecord DataRecord
		{
			get { return this.MainDataOwner as HierarchicalDataRecord; }
		}


		/// <summary>
		/// Copied into the field and group collections when they are created. It also supplies
		/// CheckSettings in SetOffRoute and resolves user-defined procedures and functions.
		/// </summary>
		public IMainDataOwner MainDataOwner { get; set; }

		#region Constructor / Factory functions
        
        /// <summary>
		/// Constructor. A <see cref="DataBlock"/> can only be created by the <see cref="DataRecord" /> or <see cref="BlockField" /> owner. 
		/// </summary>
		/// <param name="parent">The owner.</param>
		/// <exception cref="ArgumentNullException">Thrown when parent is null.</exception>
		protected internal DataBlock(IDataBlockOwner parent)
		{
			// Children are not built here. They appear on first access through GuaranteeChildren,
			// or when ReadXml finds a non-empty element.
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			
			this._owner = parent;			
			this._checkmode = CheckMode.None;
			this._childStatus = ChildStatus.None;
		}

		#endregion

		#region CreateChildren
		
		/// <summary>
		/// Erstellt die <see cref="IdentifiableFieldCollection"/>.
		/// </summary>
		/// <returns>Die neue <see cref="IdentifiableFieldCollection"/>.</returns>
		protected internal virtual IdentifiableFieldCollection CreateFieldCollection()
		{
			// Virtual factory; CreateChildCollection calls it and then InitFieldCollection, so a
			// derived block can supply its own collection type.
			return new IdentifiableFieldCollection(this);
		}
		
		/// <summary>
		/// Initialisiert eine aller ersten <see cref="IdentifiableFieldCollection"/>.
		/// </summary>
		/// <param name="fields"><see cref="IdentifiableFieldCollection"/>.</param>
		protected internal virtual void InitFieldCollection(IdentifiableFieldCollection fields)
		{
			// Subscribing here routes every field change to NotifyChange, which marks this block
			// as just changed.
			fields.MainDataOwner = MainDataOwner;
			fields.Changed += new EventHandler<FieldChangedEventArgs>(fields_Changed);
		}

		/// <summary>
		/// Erstellt die <see cref="IdentifiableCheckCollection"/>.
		/// </summary>
		/// <returns>Die neue <see cref="IdentifiableCheckCollection"/>.</returns>
		protected internal virtual IdentifiableCheckCollection CreateCheckCollection()
		{
			return new IdentifiableCheckCollection(this);
		}

		/// <summary>
		/// Erstellt die <see cref="IdentifiableGroupCollection"/>.
		/// </summary>
		/// <returns>Die neue <see cref="IdentifiableGroupCollection"/>.</returns>
		protected internal virtual IdentifiableGroupCollection CreateGroupCollection()
		{
			return new IdentifiableGroupCollection(this);
		}

		/// <summary>
		/// Initialisiert die <see cref="IdentifiableGroupCollection"/>.
		/// </summary>
		/// <param name="groups"><see cref="IdentifiableGroupCollection"/>.</param>
		protected internal virtual void InitGroupCollection(IdentifiableGroupCollection groups)
		{
			groups.MainDataOwner = MainDataOwner;
		}

		/// <summary>
		/// Does nothing while Checking, so a running rule pass keeps its state. Otherwise the
		/// block, and its fields and checks if they exist, fall back to not checked, and the next
		/// ExecuteRules runs the statements again.
		/// </summary>
		protected internal virtual void ForgetCheckInformation()
		{
			if (_checkmode != CheckMode.Checking)
			{
				_blockStatus = ValidationStatus.NotChecked;
				_checkmode = CheckMode.None;
				
				if (this.HasChildren) this.Fields.ForgetCheckInformation();
				if (this.HasChildren) this.Checks.ForgetCheckInformation();
			}
		}

		#endregion

		#region Xml Serialization

		/// <summary>
		/// Writes itself to an xmlwriter.
		/// </summary>
		/// <param name="writer">The xmlwriter.</param>
		protected internal void WriteXml(System.Xml.XmlWriter writer)
		{
			// The attributes are written before the child elements; ReadXml reads them in the same
			// order.
			writer.WriteStartElement(xmlElementName);
			this.WriteXmlAttributes(writer);
			this.WriteXmlElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		///  Writes all special attributes.
		/// </summary>
		/// <param name="writer">The xmlwriter.</param>
		protected internal virtual void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			// The enum member names written here are turned back into values with Enum.Parse in
			// ReadXmlAttributes.
			writer.WriteAttributeString(xmlBlockStatus, Enum.GetName(typeof(ValidationStatus), this.BlockStatus));
			writer.WriteAttributeString(xmlCheckMode, Enum.GetName(typeof(CheckMode), _checkmode));

			// Written only when true; on reading, a missing attribute counts as false unless the
			// rules checksum changed.
			if (this.IsJustChanged) 
			{
				writer.WriteAttributeString(xmlIsJustChanged, System.Xml.XmlConvert.ToString(IsJustChanged));
			}

            // Written only for Checked blocks, matching ReadXmlAttributes, which reads it only in
            // that mode.
            if (_checkmode == CheckMode.Checked)
            {
                writer.WriteAttributeString(xmlIsUnstable, System.Xml.XmlConvert.ToString(_isUnstable));
            }
		}

		/// <summary>
		/// Writes the collections to an xmlwriter.
		/// </summary>
		/// <param name="writer">The xmlwriter.</param>
		protected internal virtual void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// A block without children writes an empty element, and ReadXml then sets _children
			// back to null.
			if (this.HasChildren)
			{
				// Groups, parameters and externals are written only when the full child set
				// exists. The order groups, fields, checks, parameters, externals must match
				// ReadXmlElements.
				if (_childStatus == ChildStatus.All && this.Groups != null && this.Groups.Count > 0)
				{
					this.Groups.WriteXml(writer);
				}

				// Only data and auxiliary fields are written, in the hierarchical record layout.
				this.Fields.WriteXml(writer, XmlRecordWriteMode.HierarchicalRecord, DataObjectKind.Field, FieldKind.DataField | FieldKind.AuxField);
				this.Checks.WriteXml(writer, XmlRecordWriteMode.HierarchicalRecord);
				if (_childStatus == ChildStatus.All)
				{
					if (this.Parameters != null && this.Parameters.Count > 0)
					{
						this.Parameters.WriteXml(writer);
					}
					if (this.Externals != null && this.Externals.Count > 0)
					{
						this.Externals.WriteXml(writer);
					}
				}
			}
		}
		#endregion

		#region Deserialization
		/// <summary>
		/// When the reader is not on a DataBlock element, the else branch calls ReadStartElement
		/// with the name, which throws an XmlException.
		/// </summary>
		protected internal void ReadXml(System.Xml.XmlReader reader, bool rulesChecksumChanged)
		{
			if (reader.IsStartElement(xmlElementName))
			{
                // Set before any child is touched, so change notifications fired while collections
                // fill are ignored; the finally block clears it even when reading throws.
                _isReading = true;
                try
                {
                    // Must be taken before ReadStartElement moves the reader past the start tag;
                    // afterwards the reader no longer reports whether the element was empty.
                    bool isEmptyBlock = reader.IsEmptyElement;

                    this.ReadXmlAttributes(reader, rulesChecksumChanged);
                    reader.ReadStartElement();
                    if (isEmptyBlock)
                    {
                        // An empty element drops any existing children entirely rather than
                        // clearing their values.
                        this._children = null;
                    }
                    else
                    {
                        // Creates fields and checks without raising Changed, and only if they are
                        // missing; the full set is created later, when parameters or externals are
                        // found.
                        this.GuaranteeChildren(false, ChildStatus.FieldsChecks);
                        this.ReadXmlElements(reader, rulesChecksumChanged);

                        reader.ReadEndElement();
                    }
                }
                finally
                {
                    _isReading = false;
                    _isNotified = false;
                }
			} 
			else 
			{
				reader.ReadStartElement(xmlElementName);
			}
		}

		/// <summary>
		/// Reads Attributes.
		/// </summary>
		/// <param name="reader">The xmlreader.</param>
        protected internal virtual void ReadXmlAttributes(System.Xml.XmlReader reader, bool rulesChecksumChanged)
		{
			// Both attributes are required: Enum.Parse throws when one is missing or holds an
			// unknown name.
			this._blockStatus = (ValidationStatus)Enum.Parse(typeof(ValidationStatus), reader.GetAttribute(xmlBlockStatus));
			this._checkmode = (CheckMode)Enum.Parse(typeof(CheckMode), reader.GetAttribute(xmlCheckMode));
			
			string value = reader.GetAttribute(xmlIsJustChanged);
            // A changed rules checksum forces the just-changed flag, so IsExecuteRulesNeeded
            // returns true and the statements run again on the stored data.
            this._isJustChanged = rulesChecksumChanged || (value != null && System.Xml.XmlConvert.ToBoolean(value)); // 37612

            if (_checkmode == CheckMode.Checked)
            {
                string value2 = reader.GetAttribute(xmlIsUnstable);
                // A missing attribute on a Checked block counts as unstable, so the next
                // ExecuteRules that skips the statements still calls UpdatePreviousRouteStatus.
                this._isUnstable = (value2 == null || System.Xml.XmlConvert.ToBoolean(value2));
            }
            else
            {
                this._isUnstable = false;
            }
		}

		/// <summary>
		/// Reads the Collections.
		/// </summary>
		/// <param name="reader">The xmlreader.</param>
        protected internal virtual void ReadXmlElements(System.Xml.XmlReader reader, bool rulesChecksumChanged)
		{
			// With a changed rules checksum, the stored groups, parameters, externals and locals
			// are skipped. Fields and checks are still read and get the flag to handle the change
			// themselves. Locals are skipped in both branches.
			if (rulesChecksumChanged) 
			{// skip
				IdentifiableGroupCollection.Skip(reader);
			}
			else 
			{
				// Groups are optional in the XML and are read only when the next element holds
				// them.
				if (IdentifiableGroupCollection.GroupsAhead(reader)) 
				{
					GuaranteeChildren(false, ChildStatus.FieldsChecks);
					this.Groups.ReadXml(reader);
				}
			}
			
			// Fields and checks come after groups and are read unconditionally, so their elements
			// must be present in a non-empty block.
			this.Fields.ReadXml(reader, rulesChecksumChanged);
			this.Checks.ReadXml(reader, rulesChecksumChanged);

			if (rulesChecksumChanged) 
			{// skip
				IdentifiableParameterCollection.Skip(reader);
				IdentifiableExternalCollection.Skip(reader);
				IdentifiableLocalCollection.Skip(reader);
			}
			else 
			{
				if (IdentifiableParameterCollection.ParametersAhead(reader)) 
				{
					// Parameters and externals live only in the full child set, so reading them
					// first upgrades the children to ChildStatus.All.
					GuaranteeChildren(false, ChildStatus.All);
					Parameters.ReadXml(reader);
				}
				if (IdentifiableExternalCollection.ExternalsAhead(reader)) 
				{
					GuaranteeChildren(false, ChildStatus.All);
					Externals.ReadXml(reader);
				}
				IdentifiableLocalCollection.Skip(reader);
			}
		}


		/// <summary>
		/// Performs actions that must take place after all deserialization has taken place (fields, groups etc.)
		/// </summary>
		/// <remarks>When deserialization is used in other context than IBlockDataValue.Assign, this shoule be taken into account</remarks>
		protected internal virtual void FinalizeReadXml()
		{
			// Does nothing for a block read from an empty element, because it has no children
			// then.
			if (this.HasChildren)
			{
				this.Fields.FinalizeReadXml();
				this.Checks.FinalizeReadXml();
			}
		}
		#endregion

		#region Children handling
		
		/// <summary>
		/// Builds one empty collection for a structure. Fields and groups get MainDataOwner through
		/// their Init methods, and checks get a Changed handler. File has no collection here, and
		/// unknown structures give null, which GetChildCollection does not store.
		/// </summary>
		private INamedDataObjectCollection CreateChildCollection(ObjectStructure structure)
		{
			switch (structure)
			{
				case ObjectStructure.Field:
                    IdentifiableFieldCollection fields = this.CreateFieldCollection();
					this.InitFieldCollection(fields);
                    return fields;
				case ObjectStructure.Check:
                    IdentifiableCheckCollection checks = this.CreateCheckCollection();
                    checks.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(checks_Changed);
                    return checks;
				case ObjectStructure.Local:
                    return new IdentifiableLocalCollection(this);
				case ObjectStructure.Parameter:
                    // Unlike the other collections, the parameter collection is created without a
                    // reference to this block.
                    return new IdentifiableParameterCollection();
				case ObjectStructure.External:
                    return new IdentifiableExternalCollection(this);
				case ObjectStructure.Group:
                    IdentifiableGroupCollection groups = this.CreateGroupCollection();
                    this.InitGroupCollection(groups);
                    return groups;
                case ObjectStructure.File :
                    return this.CreateFileCollection();
                case ObjectStructure.FunctionResult:
					return new IdentifiableFunctionResultCollection();
				default:
					return null;
			}
		}

        /// <summary>
        /// Creates the file collection.
        /// </summary>
        /// <returns></returns>
        protected virtual INamedDataObjectCollection CreateFileCollection()
        {
            // The base block has no file collection. Returning null means no File entry is stored,
            // and GetChild for File finds nothing.
            return null;
        }

		private void checks_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.NotifyChange();
		}

		private void fields_Changed(object sender, FieldChangedEventArgs e)
		{
			this.NotifyChange();
		}

		/// <summary>
		/// Gets the childcollection according to the given type.
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/> structure of the children.</param>
		/// <param name="allowCreate">Must the childcollection be created?</param>
		/// <returns>null, when not found and create is false. Otherwise the <see cref="INamedDataObjectCollection"/> of the given datastructure type.</returns>
		protected INamedDataObjectCollection GetChildCollection(ObjectStructure structure, bool allowCreate) 
		{
			// Expects _children to exist already; callers reach it only after GuaranteeChildren or
			// CreateChildren. With allowCreate false, a missing structure gives null.
			INamedDataObjectCollection result = null;
			
			if (_children.ContainsKey(structure))
			{
				result = _children[structure];
			}
			else if (allowCreate)
			{
				result = this.CreateChildCollection(structure);
				// A null collection is not stored, so a later call with allowCreate tries to
				// create it again.
				if (result != null) _children[structure] = result;
			}

			return result;
		}

		/// <summary>
		/// Creates the children of this Datablock.
		/// </summary>
		private void CreateChildren(bool notifyChange, ChildStatus requiredChildren)
		{
			// On the first call the dictionary and the field and check collections are made and
			// wasEmpty is true, so the definition walk fills fields, checks and groups. A later
			// call that upgrades to All passes wasEmpty false, so only the non-group kinds are
			// added.
			bool wasEmpty = this._children == null;
			if (wasEmpty)
			{
				this._children = new Dictionary<ObjectStructure, INamedDataObjectCollection>();

				this.GetChildCollection(ObjectStructure.Field, true);
				this.GetChildCollection(ObjectStructure.Check, true);
			}

			this.CreateChildren(wasEmpty, requiredChildren, this.Definition.Objects, null);

			// GuaranteeChildren calls this only when AreChildrenCreated fails, which happens when
			// no children exist or when All is asked for without it. The stored status is
			// therefore not lowered through that path.
			this._childStatus = requiredChildren;
			if (notifyChange) this.NotifyChange();
		}

		/// <summary>
		/// Creates the children of an <see cref="IObjectCollection"/> element.
		/// </summary>
		/// <param name="wasEmpty">Empty before check.</param>
		/// <param name="requiredChildren">Field, checks and (if necessary) the rest?</param>
		/// <param name="objects">The <see cref="IObjectCollection"/> element.</param>
		/// <param name="parentGroup">Parent <see cref="IObjectCollection "/> element.</param>
		/// <param name="objectStructure">The kind of the structure that must beprocessed in the <see cref="IObjectCollection"/>.</param>
		private void CreateChildren(bool wasEmpty, ChildStatus requiredChildren, IObjectCollection objects, Group parentGroup, ObjectStructure objectStructure)
		{
			// Example: a first call with FieldsChecks fills fields, checks and groups and skips
			// locals. A later call with All skips the field, check and group structures and adds
			// locals, parameters, externals, files and function results, then descends into the
			// existing groups.
			INamedDataObjectCollection newChildren = null;
			switch (objectStructure)
			{
				case ObjectStructure.Field:
				case ObjectStructure.Check:
				case ObjectStructure.Group:
					// felder werden immer erzeugt, falls noch leer
					if (wasEmpty) newChildren = this.GetChildCollection(objectStructure, true);
					break;
				case ObjectStructure.Local:
				case ObjectStructure.Parameter:
				case ObjectStructure.External:
				case ObjectStructure.File:
				case ObjectStructure.FunctionResult:
					// alle nicht feld objekte erst erzeugen, falls alle verlangt wurden.
					if (requiredChildren == ChildStatus.All || requiredChildren == ChildStatus.NonGroup)
						newChildren = this.GetChildCollection(objectStructure, true);
					break;
			}

			if (newChildren != null)
			{
				foreach (IObjectDefinition objectMeta in objects.GetCollection(objectStructure))
				{
					// Each new item gets the block's current check mode.
					INamedDataObject childData = newChildren.AddItem(objectMeta, _checkmode);
					if (parentGroup != null)
					{
						// Only fields and groups are linked to their enclosing group; checks and
						// the other kinds added from inside a group get no group link.
						if (objectStructure == ObjectStructure.Field || objectStructure == ObjectStructure.Group)
							(childData as NamedRouteObject).ParentGroup = parentGroup;
					}

					// rekursiv gruppen erzeugen
					if (objectStructure == ObjectStructure.Group)
					{
						Group currentGroup = childData as Group;
						// The group's members go into this block's own collections, because
						// GetChildCollection returns the block-level collection, so Fields holds
						// group members alongside top-level fields.
						this.CreateChildren(wasEmpty, requiredChildren, currentGroup.Definition.Objects, currentGroup);
					}
				}
			}
			else if (objectStructure == ObjectStructure.Group && requiredChildren == ChildStatus.All)
			{
				// wenn alle verlangt wurden müssen wir gruppen in allen feldern suchen...
				IdentifiableGroupCollection groupCollection = this.GetChildCollection(objectStructure, false) as IdentifiableGroupCollection;
				// The groups already exist from the first pass. Each one is walked with NonGroup,
				// which adds only the non-group kinds found inside it.
				foreach (Group parentGroupObj in groupCollection)
				{
					this.CreateChildren(wasEmpty, ChildStatus.NonGroup, parentGroupObj.Definition.Objects, parentGroupObj); 
				}
			}
		}

		/// <summary>
		/// Creates the children of an <see cref="IObjectCollection"/> element.
		/// </summary>
		/// <param name="wasEmpty">Empty before check.</param>
		/// <param name="requiredChildren">Field, checks and (if necessary) the rest?</param>
		/// <param name="objects">The <see cref="IObjectCollection"/> element.</param>
		/// <param name="parentGroup">Parent <see cref="Group "/> element.</param>
		private void CreateChildren(bool wasEmpty, ChildStatus requiredChildren, IObjectCollection objects, Group parentGroup)
		{
			// Checks of a collection are created before its other structures, which then follow in
			// the collection's own order.
			if (objects.Contains(ObjectStructure.Check))
			{
				this.CreateChildren(wasEmpty, requiredChildren, objects, parentGroup, ObjectStructure.Check);
			}
			foreach (ObjectStructure objStructure in objects)
			{
				if (objStructure != ObjectStructure.Check)
				{
					this.CreateChildren(wasEmpty, requiredChildren, objects, parentGroup, objStructure);	// performs inside for
				}
			}
		}

		/// <summary>
		/// Only acts once children exist. It then refreshes the definition of every existing field
		/// and group from the current Definition.
		/// </summary>
		protected internal virtual void SwitchMode()
		{
			if (_childStatus != ChildStatus.None)
			{
				this.UpdateChildren(this.Definition.Objects);
			}
		}

		private void UpdateChildren(IObjectCollection objects)
		{
            // Fields are updated before groups, and each group update also walks that group's own
            // objects.
            this.UpdateChildren(objects, ObjectStructure.Field);
            this.UpdateChildren(objects, ObjectStructure.Group);
		}

		private void UpdateChildren(IObjectCollection objects, ObjectStructure objectStructure)
		{
			switch (objectStructure)
			{
				case ObjectStructure.Field:
					IIdentifiableObjectCollection fieldObjects = objects.GetCollection(objectStructure);
					if (fieldObjects != null)
					{
						// Each field is looked up by name with mustExist and gets its new
						// definition together with the type resolved from the meta entity that
						// owns the collection.
						foreach (IFieldDefinition fieldDefinition in fieldObjects)
						{
							(this.Fields.GetItem(fieldDefinition.Name, _checkmode, true) as Field).UpdateDefinition(fieldDefinition, ((IMetaEntityItem)objects).MetaEntity.GetType(fieldDefinition.TypeName));
						}
					}
					break;
				case ObjectStructure.Group:
					IIdentifiableObjectCollection groupObjects = objects.GetCollection(objectStructure);
					if (groupObjects != null)
					{
						// The group is updated first; then the recursion updates the fields and
						// nested groups declared inside it.
						foreach (IGroupDefinition groupDefinition in groupObjects)
						{
							(this.Groups.GetItem(groupDefinition.Name, _checkmode, true) as Group).UpdateDefinition(groupDefinition);
							this.UpdateChildren(groupDefinition.Objects);
						}
					}
					break;
			}
		}
		#endregion

		#region Public

        /// <summary>
        /// Gets a value indicating whether this instance has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return this._children != null;
            }
        }

		/// <summary>
		/// Gets a value indicating whether the children already are created or not.
		/// </summary>
		/// <returns>true or false.</returns>
		public bool AreChildrenCreated(ChildStatus requiredChildren)
		{
            // Any existing children satisfy FieldsChecks and NonGroup; only All also needs the
            // recorded status to be All. Example: after ReadXml created FieldsChecks, reading
            // Parameters asks for All, gets false and upgrades.
            if (this._children == null) return false;
			return requiredChildren != ChildStatus.All || this._childStatus == requiredChildren; 
		}

		/// <summary>
		/// Guarantees, that all children are created. 
		/// </summary>
		protected void GuaranteeChildren(ChildStatus requiredChildren)
		{
			// Creating children raises Changed only when the block has already been checked or is
			// being checked; a block in mode None builds them silently.
			GuaranteeChildren(_checkmode != CheckMode.None, requiredChildren);
		}

		private void GuaranteeChildren(bool notifyChange, ChildStatus requiredChildren)
		{
			if (!AreChildrenCreated(requiredChildren))
			{
				this.CreateChildren(notifyChange, requiredChildren);
			}
		}

		/// <summary>
		/// Gets a child element of the special <see cref="ObjectStructure"/> with the given name, must exist.
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <returns>Returns the <see cref="IDataField"/>.</returns>
		/// <exception cref="ArgumentException">Thrown when element is not found.</exception>
		protected internal INamedDataObject GetChild(ObjectStructure structure, string name)
		{
			return this.GetChild(structure, name, true);
		}

		/// <summary>
		/// Gets a child element of the special <see cref="ObjectStructure"/> with the given name.
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <returns>Returns the <see cref="INamedDataObject"/> or null if GetChild = null and item is not found.</returns>
		protected internal INamedDataObject GetChild(ObjectStructure structure, string name, bool mustExist)
		{
			// Fields and checks need only the basic set; any other structure forces the full child
			// set first.
			if (structure == ObjectStructure.Field || structure == ObjectStructure.Check)
			{
				this.GuaranteeChildren(ChildStatus.FieldsChecks);
			}
			else
			{
				this.GuaranteeChildren(ChildStatus.All);
			}
			
			INamedDataObjectCollection collection = this.GetChildCollection(structure, false);
			if (collection != null)
			{
				// The check mode is passed on so that items the collection creates on demand get
				// the block's current mode.
				return collection.GetItem(name, _checkmode, mustExist);
			}
			
			if (mustExist)
			{
				// Reached when the structure has no collection, for example File in a block that
				// creates none.
				throw new ArgumentException("No " + Enum.GetName(typeof(ObjectStructure), structure) + " objects available");
			}
			return null;
		}

		/// <summary>
		/// Gets a local IDataObject of the special <see cref="ObjectStructure"/> with the given name, must exist.
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <returns>Returns the <see cref="IDataObject"/>.</returns>
		/// <exception cref="ArgumentException">Thrown when element is not found.</exception>
		protected internal virtual INamedDataObject GetLocalObject(ObjectStructure structure, string name)
		{
			return GetLocalObject(structure, name, true);
		}

		/// <summary>
		/// Gets a local IDataObject of the special <see cref="ObjectStructure"/> with the given name.
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <returns>Returns the <see cref="IDataObject"/> or null if GetChild = null and item is not found.</returns>
		protected internal INamedDataObject GetLocalObject(ObjectStructure structure, string name, bool mustExist)
		{
			// The name is split into its plain part and a list of indexes; each index then
			// descends one array level, in order.
			IList<int> indexList = new List<int>();
			string localName = PritaNor.Blaise.Data.DataStructure.DataRecord.SplitLocalName(name, indexList);
			INamedDataObject result = this.GetChild(structure, localName, mustExist);

			if (indexList.Count > 0)
			{
				// hier muessen wir uns durchhangeln
				for (int i = 0; i < indexList.Count; i++)
				{
					INamedDataArray dataArray = result as INamedDataArray;
					if (dataArray != null)
					{
                        // Without mustExist, an index outside MinIndex..MaxIndex gives null
                        // instead of calling GetItem; a missing MaxIndex means no upper bound.
                        // Example: bounds 1..5, index 7, mustExist false: the result is null.
                        if (mustExist || (dataArray.MinIndex <= indexList[i] && (!dataArray.MaxIndex.HasValue ||  indexList[i] <= dataArray.MaxIndex.Value)))
                        {
						result = dataArray.GetItem(indexList[i]) as INamedDataObject;
                        }
                        else
                        {
                            result = null;
                        }
					}
					else
					{
						// A further index applied to something that is not an array throws with
						// mustExist, and otherwise gives null; this also covers a null left by an
						// earlier out-of-range index.
						if (mustExist) 
						{
							throw new ArgumentException("Too many indexes in " + name);
						}

						return null;
					}
				}
			}
			
			return result;
		}

		internal INamedDataObject GetLocalObjectByID(ObjectStructure structure, string name)
		{
			IList<int> indexList = new List<int>();
			// The part before the indexes must be a decimal number, because Int32.Parse throws
			// otherwise. It is mapped to a name through the definition's object list.
			int splitID = Int32.Parse(PritaNor.Blaise.Data.DataStructure.DataRecord.SplitLocalName(name, indexList));
			INamedDataObject result;

			// Check IDs go to the check list; every other structure is treated as a field ID.
			if (structure == ObjectStructure.Check)
			{
				string checkName = this.Definition.Objects.GetCheckName(splitID);
				result = GetLocalObject(ObjectStructure.Check, checkName);
			}
			else
			{
				string fieldName = Definition.Objects.GetFieldName(splitID);
				result = GetLocalObject(ObjectStructure.Field, fieldName);
			}

			if (indexList.Count > 0)
			{
				// hier muessen wir uns durchhangeln
				for (int i = 0; i < indexList.Count; i++)
				{
					INamedDataArray dataArray = result as INamedDataArray;
					if (dataArray != null)
					{
						// Unlike GetLocalObject, there is no range test and no optional mode: a
						// bad index or a non-array throws.
						result = dataArray.GetItem(indexList[i]) as INamedDataObject;
					}
					else
					{
						throw new ArgumentException("Too many indexes in " + name);
					}
				}
			}


			return result;
		}

		/// <summary>
		/// Searchs the data object according to the special <see cref="ObjectStructure"/> and the name (no '[x]' parts).
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <param name="mustExist"></param>
		/// <returns>The found element.</returns>
		internal INamedDataObject GetObject(ObjectStructure structure, string name, bool mustExist)
		{
			string subObject;
			// SplitFullName separates the first name part from the rest. A non-empty rest means
			// the first part must be a block field whose own GetObject resolves the remainder,
			// recursively.
			string localName = PritaNor.Blaise.Data.DataStructure.DataRecord.SplitFullName(name, out subObject);
			if (subObject.Length > 0)
			{
				BlockField block = GetLocalObject(ObjectStructure.Field, localName, mustExist) as BlockField;
				if (block != null)
				{
					return block.GetObject(structure, subObject, mustExist);
				}
				
				if (mustExist)
				{
					throw new ArgumentException("Field " + localName + " is not a block");
				}
				return null;
			}
			
			return this.GetLocalObject(structure, localName, mustExist);
		}

		/// <summary>
		/// Searchs the data object according to the special <see cref="ObjectStructure"/> and the name (no '[x]' parts).
		/// </summary>
		/// <param name="structure">The <see cref="ObjectStructure"/>.</param>
		/// <param name="name">The name of the element.</param>
		/// <returns>The found element.</returns>
		internal INamedDataObject GetObject(ObjectStructure structure, string name)
		{
			return GetObject(structure, name, true);
		}

		internal INamedDataObject GetObjectByID(ObjectStructure structure, string id)
		{
			string subObject;
			string localName = PritaNor.Blaise.Data.DataStructure.DataRecord.SplitFullName(id, out subObject);
			if (subObject.Length > 0)
			{
				BlockField block = GetLocalObjectByID(ObjectStructure.Field, localName) as BlockField;
				if (block != null)
				{
					// Resolves the remainder by ID inside the nested block's DataBlock; a
					// non-block field throws, because this path has no optional mode.
					return block.DataBlock.GetObjectByID(structure, subObject);
				}
				
				throw new ArgumentException("Field " + localName + " is not a block");
			}
			
			return this.GetLocalObjectByID(structure, localName);
		}

		protected internal IRoutePathCollection RoutePaths
		{
			get
			{
				// An empty route path collection is reported as null as well, so callers only need
				// a null test.
				IRoutePathScope routePathScope = this.Definition as IRoutePathScope;
				if (routePathScope != null)
				{
					IRoutePathCollection result = routePathScope.GetRoutePaths();
					if (result != null && result.Count > 0) return result;
				}
				return null;
			}
		}


		private IDataField GetDataField(INameExpression fieldname, ICheckSettings checkSettings)
		{
			// A Parameter is unwrapped to the field it carries; anything that is not an IDataField
			// gives null.
			IDataObject result = this.GetObject(fieldname, checkSettings);
			Parameter parameter = result as Parameter;
			if (parameter != null)
			{	// will only happen in Blockdefinition because of validation
				return parameter.Value as IDataField;
			}
			return result as IDataField;
		}

		internal bool AddInvolvedFields(InvolvedFieldCollection involvedFields, INameExpressionCollection fieldnames, ICheckSettings checkSettings)
		{
			bool result = false;
			if (involvedFields != null && fieldnames != null)
			{
				foreach (INameExpression fieldname in fieldnames)
				{
					// The non-short-circuit |= makes every name get added, while the result still
					// reports whether any single add succeeded.
					result |= this.AddInvolvedField(involvedFields, fieldname, checkSettings);
				}
			}
			return result;
		}

		private bool AddInvolvedField(InvolvedFieldCollection involvedFields, INameExpression fieldname, ICheckSettings checkSettings)
		{
			if (involvedFields != null)
			{
				IDataField dataField = GetDataField(fieldname, checkSettings);
				// A name that does not resolve to a data field gives null here and is then
				// rejected by IsInvolvedField.
				if (IsInvolvedField(dataField, checkSettings.ReachabilityRouteInformationSource))
				{
					return involvedFields.Add(dataField as DataField);
				}
			}
			return false;
		}

		private bool AddInvolvedField(InvolvedFieldCollection involvedFields, INamedDataObject field, RouteInformationSource involvedInfluence)
		{
			if (involvedFields != null)
			{
				DataField dataField = field as DataField;
				if (IsInvolvedField(dataField, involvedInfluence))
				{
					return involvedFields.Add(dataField);
				}
			}
			return false;
		}

		private bool IsInvolvedField(IDataField dataField, RouteInformationSource involvedInfluence)
		{
			// A field counts as involved only if it can be asked under the given route information
			// source.
			return dataField != null && (dataField as DataField).CanBeAsked(involvedInfluence);
		}

		/// <summary>
		/// Evaluates a name expression.
		/// </summary>
		/// <param name="nameExpression">The nameExpression to evaluate.</param>
		/// <param name="checkSettings">The settings under which the expression is executed.</param>
		/// <param name="involvedfields"></param>
		/// <returns>The value of the expression.</returns>
		private IExpression EvalExpression(INameExpression nameExpression, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields)
		{
			// The block itself becomes the root context, so index expressions along the name are
			// evaluated by this block.
			return this.EvalExpression(nameExpression, checkSettings, involvedfields, this);	
		}

		/// <summary>
		/// A name is evaluated to the data object it names; rootContext is the block whose rules
		/// evaluate the index expressions on the way.
		/// </summary>
		private IExpression EvalExpression(INameExpression nameExpression, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields, DataBlock rootContext)
		{
			return this.GetObject(nameExpression, checkSettings, involvedfields, rootContext);
		}

		/// <summary>
		/// A constant becomes the expression value of its type; a constant of any other type gives null.
		/// </summary>
		private static IExpression EvalExpression(IConstantExpression expression)
		{
			// Integer and Real constants both carry a decimal, Enumeration an int and Set an int
			// array; any other type structure gives null.
			switch (expression.TypeStructure)
			{
				case TypeStructure.Integer :
					return new IntegerExpressionValue((expression as ITypedConstantExpression<decimal>).Value);
				case TypeStructure.Real :
					return new RealExpressionValue((expression as ITypedConstantExpression<decimal>).Value);
				case TypeStructure.String :
					return new StringExpressionValue((expression as ITypedConstantExpression<string>).Value);
				case TypeStructure.Classification :
					return new ClassificationExpressionValue((expression as ITypedConstantExpression<string>).Value);
				case TypeStructure.Enumeration :
					return new EnumerationExpressionValue((expression as ITypedConstantExpression<int>).Value);
				case TypeStructure.Set :
					return new SetExpressionValue((expression as ITypedConstantExpression<int[]>).Value);
				case TypeStructure.Boolean :
					return new BoolExpressionValue((expression as ITypedConstantExpression<bool>).Value);
			}
			return null;
		}

		/// <summary>
		/// Converts any expression to a typed expression value.
		/// </summary>
		/// <param name="expression">The expression to be converted to an expression value.</param>
		/// <param name="checkSettings"></param>
		/// <param name="defaultvalue">This will be the value returned, when the expression could not be converted to an expression value.</param>
		/// <param name="involvedFields"></param>
		/// <returns>A typed expression value.</returns>
		protected internal virtual IExpressionValue ToExpressionValue(IExpression expression, ICheckSettings checkSettings, IExpressionValue defaultvalue, InvolvedFieldCollection involvedFields)
		{
			// Values pass through unchanged. A data owner with a response is converted. An empty
			// owner gives the default, and a check is replaced by its evaluated expression. Every
			// other case, including special answers and null, gives the default.
			if (expression != null)
			{
				switch (expression.ExpressionKind)
				{
					case ExpressionKind.ExpressionValue:
						return expression as IExpressionValue;
					case ExpressionKind.NamedDataObject :
						IDataValueOwner dataValueOwner = expression as IDataValueOwner;
						if (dataValueOwner != null)
						{
							IDataValue dataValue = dataValueOwner.GetValue(checkSettings);
							switch (dataValue.AnswerStatus)
							{
								case AnswerStatus.Empty :
									// Marking the default Unknown lets IsValidExpression reject it
									// under UseResultStatus while other behaviours still accept
									// it. The passed default object itself is changed here.
									if (defaultvalue != null) (defaultvalue as Expression).ExpressionStatus = ExpressionStatus.Unknown;	// weil default nicht erst evaluiert wird in EvalExpression
									return defaultvalue;
								case AnswerStatus.Response : 
									return ExpressionContext.ToExpressionValue(dataValue);
							}
						}
						else if (expression is BaseCheck)
						{
							BaseCheck check = expression as BaseCheck;
							IExpression checkExpression = this.EvalExpression(check.Expression, checkSettings, involvedFields);
							// Recursion handles a check whose expression names another check or a
							// field.
							return this.ToExpressionValue(checkExpression, checkSettings, defaultvalue, involvedFields);
						}
						return defaultvalue;
				}
			}
			return defaultvalue;
		}

		/// <summary>
		/// Evaluates any expression.
		/// </summary>
		/// <param name="expression">The expression to be evaluated.</param>
		/// <param name="checkSettings"></param>
		/// <returns>An evaluated expression (maybe the same as the given expression). Possibly <c>null</c>.</returns>
		protected internal IExpression EvalExpression(MetaExpressions.IExpression expression, ICheckSettings checkSettings)
		{
			// No involved-field collection is kept for this overload.
			return this.EvalExpression(expression, checkSettings, null);
		}

		/// <summary>
		/// Evaluates any expression.
		/// </summary>
		/// <param name="expression">The expression to be evaluated.</param>
		/// <param name="checkSettings"></param>
		/// <param name="involvedfields"></param>
		/// <returns>An evaluated expression (maybe the same as the given expression). Possibly <c>null</c>.</returns>
		internal IExpression EvalExpression(MetaExpressions.IExpression expression, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields)
		{
			if (expression != null)
			{
				switch (expression.ExpressionStructure)
				{
					case ExpressionStructure.ValueConstant :
						return EvalExpression(expression as IConstantExpression);
					case ExpressionStructure.FieldStatus :
						// FieldStatus is converted to AnswerStatus by member name; a FieldStatus
						// name that does not exist in AnswerStatus makes Enum.Parse throw.
						return new AnswerStatusExpression((AnswerStatus) Enum.Parse(typeof(AnswerStatus), Enum.GetName(typeof(FieldStatus), (expression as IFieldStatusExpression).Status)));
					case ExpressionStructure.SpecialAnswer :
						return new SpecialAnswerExpression((expression as ISpecialAnswerExpression).SpecialAnswer);
					case ExpressionStructure.RangeCollection :
						return new RangeCollectionExpression((expression as IRangeCollectionExpression).GetRangeCollection());
					case ExpressionStructure.Name :
						return this.EvalExpression(expression as INameExpression, checkSettings, involvedfields);
					case ExpressionStructure.AppliedFunction :
						return this.EvalExpression(expression as IAppliedFunctionExpression, checkSettings, involvedfields);
				}
			}
			// Null for a null expression and for any expression structure not listed above.
			return null;
		}

		private IExpressionCollection EvalExpressions(MetaExpressions.IExpressionCollection expressionsDefinition, ICheckSettings checkSettings, InvolvedFieldCollection involvedFields)
		{
			ExpressionCollection arguments = new ExpressionCollection();
			foreach (MetaExpressions.IExpression expression in expressionsDefinition)
			{
				// Null results are added too, so positions stay aligned with the formal
				// parameters.
				arguments.Add(this.EvalExpression(expression, checkSettings, involvedFields));
			}
			return arguments;
		}

		/// <summary>
		/// Evaluates a collection of expressions into collection of <see cref="IExpressionValue"/>s.
		/// </summary>
		/// <param name="expressionsDefinition">The expression collection</param>
		/// <param name="checkSettings"></param>
		/// <param name="involvedFields"></param>
		/// <returns>A collection of <see cref="IExpressionValue"/>s.</returns>
		/// <remarks>The default values of the expressions are taken into account.</remarks>
		protected IExpressionValueCollection EvalExpressionValues(MetaExpressions.IExpressionCollection expressionsDefinition, ICheckSettings checkSettings, InvolvedFieldCollection involvedFields)
		{
			return EvalExpressionValues(expressionsDefinition, checkSettings, involvedFields, 0);
		}

		/// <summary>
		/// Evaluates a collection of expressions into collection of <see cref="IExpressionValue"/>s.
		/// </summary>
		/// <param name="expressionsDefinition">The expression collection</param>
		/// <param name="checkSettings"></param>
		/// <param name="involvedFields"></param>
		/// <param name="skipCount"></param>
		/// <returns>A collection of <see cref="IExpressionValue"/>s.</returns>
		/// <remarks>The default values of the expressions are taken into account.</remarks>
		protected IExpressionValueCollection EvalExpressionValues(MetaExpressions.IExpressionCollection expressionsDefinition, ICheckSettings checkSettings, InvolvedFieldCollection involvedFields, int skipCount)
		{
			ExpressionValueCollection arguments = new ExpressionValueCollection();
			int i = 0;
			foreach (MetaExpressions.IExpression expression in expressionsDefinition)
			{
				// Leading arguments below skipCount are left out. Example: three arguments with
				// skipCount 1 give two values, for the second and third arguments.
				if (i >= skipCount)
				{
					// An argument without a response becomes the default value for its expression
					// type, marked Unknown by ToExpressionValue.
					IExpressionValue argument = ToExpressionValue(this.EvalExpression(expression, checkSettings, involvedFields), checkSettings, ExpressionContext.GetDefaultValue(expression), involvedFields);
					arguments.Add(argument);
				}
                i++;
			}

			return arguments;
		}
		
		/// <summary>
		/// Evaluates a boolean expression.
		/// </summary>
		/// <param name="expression">Expression to be evaluated.</param>
		/// <param name="checkSettings">Settings under which the expression is tried to be evaluated.</param>
		/// <returns>The value of the expression or null if not evaluatable.</returns>
		internal bool? EvalBoolExpression(MetaExpressions.IExpression expression, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields)
		{
			// No default is given, so an empty operand gives null and the result is null, meaning
			// undecided; a valid non-boolean value also gives null.
			IExpressionValue expressionValue = this.ToExpressionValue(this.EvalExpression(expression, checkSettings, involvedfields), checkSettings, null, involvedfields);

			if (IsValidExpression(checkSettings, expressionValue) && expressionValue.ExpressionType == ExpressionType.Boolean)
			{
				return (expressionValue as IExpressionValue<bool>).Value;
			}

			return null;
		}

		protected int? EvalIndexExpression(MetaExpressions.IExpression expression, ICheckSettings checkSettings)
		{
			// With no target array, the index is returned unclamped, and no involved fields are
			// recorded.
			return EvalIndexExpression(expression, checkSettings, null, null);
		}

		/// <summary>
		/// Hook called when an index is clamped; the base block ignores it.
		/// </summary>
		protected virtual void NotifyIndexCorrection(decimal erroneousIndex, decimal correctedIndex)
		{
		}

		/// <summary>
		/// Only Real and Integer values give an index; other types and invalid values give null. An
		/// in-range value is returned as is. Out of range, the value is clamped only under
		/// PretendResultsAreAlwaysCorrect, and otherwise gives null.
		/// </summary>
		internal int? ExtractCorrectIndex(IExpressionValue index, ICheckSettings checkSettings, INamedDataArray targetArray)
		{
			if (IsValidExpression(checkSettings, index))
			{
				switch (index.ExpressionType)
				{
					case ExpressionType.Real :
					case ExpressionType.Integer :
						decimal value = Convert.ToInteger(index);
						if (targetArray != null)
						{
							// Example with bounds 1..10: 4 gives 4; 12 gives 10 under
							// PretendResultsAreAlwaysCorrect and null otherwise; 0 gives 1 the
							// same way.
							if (targetArray.MinIndex <= value && (!targetArray.MaxIndex.HasValue || value <= targetArray.MaxIndex.Value))
							{
								return (int)value;
							}
							else if (checkSettings.ExpressionEvaluationBehaviour == ExpressionEvaluationBehaviour.PretendResultsAreAlwaysCorrect)
							{
								// MaxIndex is read only when the value is at least MinIndex; that
								// case passes the range test when MaxIndex is missing, so a
								// missing bound never reaches this branch.
								if (value < targetArray.MinIndex)
								{
									NotifyIndexCorrection(value, targetArray.MinIndex);
									return targetArray.MinIndex;
								}
								else
								{
									this.NotifyIndexCorrection(value, targetArray.MaxIndex.Value);
									return targetArray.MaxIndex.Value;
								}
							}
						}
						else
						{
							return (int)value;
						}
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Evaluates an index expression. Checks data types as well as the size of the index.
		/// </summary>
		/// <param name="expression">The expression to be evaluated.</param>
		/// <param name="checkSettings"></param>
		/// <param name="involvedfields"></param>
		/// <param name="targetArray"></param>
		/// <returns></returns>
		private int? EvalIndexExpression(MetaExpressions.IExpression expression, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields, INamedDataArray targetArray)
		{
			// The integer default makes an empty index evaluate to a value marked Unknown, which
			// ExtractCorrectIndex accepts only when the behaviour is not UseResultStatus.
			IExpressionValue result = this.ToExpressionValue(this.EvalExpression(expression, checkSettings, involvedfields), checkSettings, ExpressionContext.GetDefaultValue(DataType.Integer), involvedfields);

			return this.ExtractCorrectIndex(result, checkSettings, targetArray);
		}

		/// <summary>
		/// Gets an <see cref="IDataObject"/> according to the <see cref="INameExpression"/> given.
		/// </summary>
		/// <param name="name">The <see cref="INameExpression"/>.</param>
		/// <param name="checkSettings"></param>
		/// <returns>The <see cref="IDataObject"/>.</returns>
		protected internal IDataObject GetObject(INameExpression name, ICheckSettings checkSettings)
		{
			// This block is the root context, so index expressions are evaluated by the block that
			// holds the expression.
			return this.GetObject(name, checkSettings, null, this);		// fire 34589	
		}

		/// <summary>
		/// Hook run before a field is resolved inside an external record; the base block does
		/// nothing.
		/// </summary>
		protected virtual void BeforeGetObjectFromExternalField(IExternalFieldExpression externalField)
		{
		}

		/// <summary>
		/// Hook run on the root context before an array index is evaluated; the base block does
		/// nothing.
		/// </summary>
		protected virtual void BeforeEvalIndexExpression(IArrayMemberExpression arrayMember)
		{
		}

		/// <summary>
		/// Gets an <see cref="IDataObject"/> according to the <see cref="INameExpression"/> given.
		/// </summary>
		/// <param name="name">The <see cref="INameExpression"/>.</param>
		/// <param name="checkSettings"></param>
		/// <param name="involvedfields"></param>
		/// <param name="rootContext"> </param>
		/// <returns>The <see cref="IDataObject"/>.</returns>
		protected internal IDataObject GetObject(INameExpression name, ICheckSettings checkSettings, InvolvedFieldCollection involvedfields, DataBlock rootContext)
		{
			// Resolves a name by its structure. Every shape except Atomic returns a
			// DummyNamedObject on failure instead of null, so callers casting with as get null for
			// the type they wanted. Atomic names go through GetChild with mustExist and throw when
			// missing.
			INameExpression inameExpression = name;
			switch (name.NameStructure)
			{
				case NameStructure.Atomic :
					IAtomicNameExpression namedEntityName = inameExpression as IAtomicNameExpression;
					return this.GetChild(name.ObjectStructure, namedEntityName.Name);
				case NameStructure.ArrayMember :
					IArrayMemberExpression arrayMember = inameExpression as IArrayMemberExpression;
					IDataObject arrayIdentifier = this.EvalExpression(arrayMember.Array, checkSettings, null, rootContext) as IDataObject;	// rechts muss das blockfeld stehen!
					if (arrayIdentifier != null && arrayIdentifier.ObjectKind == NamedDataObjectKind.Check)
					{
						// An indexed check returns the check itself; the index is not evaluated.
						return arrayIdentifier;
					}
					
					INamedDataArray dataArray = arrayIdentifier as INamedDataArray;
					if (dataArray != null)
					{
						rootContext.BeforeEvalIndexExpression(arrayMember);
						int? index = rootContext.EvalIndexExpression(arrayMember.Index, checkSettings, involvedfields, dataArray);
						// An index that cannot be evaluated or corrected gives the dummy object
						// rather than an item.
						if (index != null) return dataArray.GetItem((int)index);
					}
					return new DummyNamedObject();
				case NameStructure.BlockChild :
					IBlockChildExpression blockFieldChild = inameExpression as IBlockChildExpression;
					BlockField blockParent = this.EvalExpression(blockFieldChild.Parent, checkSettings, involvedfields, rootContext) as BlockField;
					if (blockParent != null)
					{
						// Descends into the nested block with the same root context and
						// involved-field collection.
						return blockParent.GetObject(blockFieldChild.Child, checkSettings, involvedfields, rootContext);
					}
					return new DummyNamedObject();
				case NameStructure.ExternalField :
					IExternalFieldExpression externalFieldExpression = inameExpression as IExternalFieldExpression;
					// The external is resolved in this block without involved fields, and the
					// field inside the external record is resolved with none either, so external
					// fields are never recorded as involved.
					IHasHierarchicalDataRecord externalName = this.EvalExpression(externalFieldExpression.External, checkSettings) as IHasHierarchicalDataRecord;
					if (externalName != null)
					{
						HierarchicalDataRecord externalRecord = externalName.DataRecord as HierarchicalDataRecord;
						if (externalRecord != null)
						{
							if (rootContext != null) rootContext.BeforeGetObjectFromExternalField(externalFieldExpression);
							return externalRecord.DataBlock.GetObject(externalFieldExpression.Field, checkSettings, null, rootContext);
						}
					}
					break;
				case NameStructure.FieldProperty :
					IFieldPropertyExpression fieldProperty = inameExpression as IFieldPropertyExpression;
					DataField propertyField = this.EvalExpression(fieldProperty.Field, checkSettings, involvedfields, rootContext) as DataField;
					if (propertyField != null)
					{
						// The property is looked up by name on the resolved field; an unknown
						// property falls through to the dummy object.
						IFieldProperty property = propertyField.FieldProperties.GetItem(fieldProperty.Property.Name);
						if (property != null)
						{
							return property;
						}
					}
					break;
			}
			return new DummyNamedObject();
		}

		/// <summary>
		/// Evaluates a name part.
		/// </summary>
		/// <param name="name">The name providing the name part.</param>
		/// <param name="checkSettings"></param>
		/// <param name="rootContext"></param>
		/// <returns>The name of the part or null.</returns>
		private string EvaluateName(INameExpression name, ICheckSettings checkSettings, DataBlock rootContext)
		{
			// Builds the textual name of a name expression. Example: an array member whose index
			// evaluates to 3 gives "Arr[3]", and a block child gives "Blk.Fld". Any part that
			// cannot be built makes the whole result null.
			switch (name.NameStructure)
			{
				case NameStructure.Atomic:
					IAtomicNameExpression namedEntityName = name as IAtomicNameExpression;
					return namedEntityName.Name;
				case NameStructure.ArrayMember:
					IArrayMemberExpression arrayMember = name as IArrayMemberExpression;
					// The index is evaluated first, by rootContext; the array name is built only
					// when the index has a value.
					int? index = rootContext.EvalIndexExpression(arrayMember.Index, checkSettings);
					if (index != null)
					{
						string arrayIdentifier = EvaluateName(arrayMember.Array, checkSettings, rootContext);
						if (!string.IsNullOrEmpty(arrayIdentifier)) return arrayIdentifier + "[" + index.Value + "]";
					}
					break;
				case NameStructure.BlockChild :
					IBlockChildExpression blockChild = name as IBlockChildExpression;
					string blockParent = EvaluateName(blockChild.Parent, checkSettings, rootContext);
					if (!string.IsNullOrEmpty(blockParent))
					{
						string blockChildName = EvaluateName(blockChild.Child, checkSettings, rootContext);
						if (!string.IsNullOrEmpty(blockChildName)) return blockParent + "." + blockChildName;
					}
					break;
				case NameStructure.ExternalField :
					IExternalFieldExpression externalField = name as IExternalFieldExpression;
					string externalName = EvaluateName(externalField.External, checkSettings, rootContext);
					if (!string.IsNullOrEmpty(externalName))
					{
						string externField = EvaluateName(externalField.Field, checkSettings, rootContext);
						if (!string.IsNullOrEmpty(externField))
						{
							return externalName + "." + externField;
						}
					}
					break;
			}
			// Field properties and unknown shapes have no textual form here.
			return null;
		}
		#endregion
		#region Rules
		protected ValidationStatus CheckStatus { get { return this._blockStatus; } }

		private void InitBlockStatus()
		{
			this._blockStatus = ValidationStatus.NotChecked;
		}

		internal bool IsChecking
		{
			get { return this._checkmode == CheckMode.Checking; }
		}

		internal CheckMode CheckMode
		{
			get { return _checkmode; }
		}

		/// <summary>
		/// Switches to Checking and resets the status, every field, check and group, and the
		/// externals and locals when the full set exists. The conditions stack is made fresh.
		/// </summary>
		internal void InitExecuteRules()
		{
			this._checkmode = CheckMode.Checking;
			this.InitBlockStatus();
			if (this.HasChildren)
			{
				foreach (Field currentField in this.Fields)
				{
					currentField.InitExecuteRules();
				}
				foreach (Check currentCheck in this.Checks)
				{
					currentCheck.InitCheck();
				}
				if (this.Groups != null)
				{
					foreach (Group currentGroup in this.Groups)
					{
						currentGroup.InitExecuteRules();
					}
				}
				if (_childStatus == ChildStatus.All)
				{
					if (this.Externals != null)
					{
						foreach (External currentExternal in this.Externals)
						{
							currentExternal.InitCheck();
						}
					}
					if (this.Locals != null)
					{
						foreach (Local currentLocal in this.Locals)
						{
							currentLocal.InitCheck();
						}
					}
				}
			}
			this._conditions = new Stack<Condition>();
			// Reading FunctionResults asks for the full child set, so a block with fewer children
			// gets them created here. Because the mode is already Checking, that creation raises
			// Changed.
			if (this.FunctionResults != null)
			{
				this.FunctionResults.Init();
			}
		}

		/// <summary>
		/// Checks are finalized before the fields end their check, and the block status is then
		/// derived from the fields.
		/// </summary>
		internal void EndExecuteRules(ICheckSettings settings)
		{
			if (this.HasChildren)
			{
				foreach (Check currentCheck in this.Checks)
				{
					currentCheck.FinalizeCheck();
				}

				foreach (Field currentField in this.Fields)
				{
					currentField.EndCheck();
				}
			}
			this.DetermineBlockStatus(settings);
		}

		/// <summary>
		/// Runs once per rule pass; a block already Checked is left alone. The finally block still
		/// marks the block Checked and unstable if a field throws.
		/// </summary>
		internal void FinalizeCheck()
		{
			if (this._checkmode != CheckMode.Checked)
			{
				try
				{
					if (this.HasChildren)
					{
						foreach (Field currentField in this.Fields)
						{
							currentField.FinalizeExecuteRules();
						}
					}
					// Clearing the flag means IsExecuteRulesNeeded stays false until the next
					// change, provided the status is not NotChecked and the parameters are
					// unchanged.
					this.ClearJustChanged();
				}
				finally
				{
					this._checkmode = CheckMode.Checked;
					this._isUnstable = true;
				}
			}
		}

		/// <summary>
		/// Takes the block off the route: status reset, every check made irrelevant, every field
		/// set off route, status derived again. The mode ends as Checked even on failure, but
		/// unlike FinalizeCheck this does not mark the block unstable.
		/// </summary>
		internal void SetOffRoute()
		{
			try
			{
				CheckSettings checkSettings = this.MainDataOwner.CheckSettings as CheckSettings;
				TraceRules trace = null;
				if (checkSettings.TracePath != null)
				{
					trace = this.GetTraceRules(checkSettings);
				}
				if (trace != null)
				{
					trace.BeginSection("DATABLOCK");
					if (!string.IsNullOrEmpty(this.OwnerName))
					{
						trace.WriteItem("Owner", this.OwnerName);
						trace.WriteItem("MetaName", this.Definition.HierarchicalName);
						trace.WriteItem("Action", "SetOffRoute");
					}
				}
				this.InitBlockStatus();
				if (this.HasChildren)
				{
					foreach (Check check in this.Checks)
					{
						check.SetIrrelevant();
					}
					foreach (Field field in this.Fields)
					{
						field.SetOffRoute();
					}
				}
				this.ClearJustChanged();
				this.DetermineBlockStatus(checkSettings);
				if (trace != null) trace.EndSection();
			}
			finally
			{
				this._checkmode = CheckMode.Checked;
			}
		}

		/// <summary>
		/// Takes the values of the actual parameters.
		/// </summary>
		internal void InitializeParameters(ICheckSettings settings, IExpressionCollection actualParameters)
		{
			// Counts must match exactly. Example: three actual and two formal parameters throw,
			// and so do zero actual parameters against formal ones.
			if (actualParameters != null && actualParameters.Count > 0)
			{
				if (this.Parameters == null || actualParameters.Count != this.Parameters.Count)
				{
					throw new ArgumentException("Number of actual and formal parameters differ. Block= " + this.OwnerName);
				}

				if (settings.TracePath != null) this.GetTraceRules(settings).BeginSection("InitializeParameters");

				for (int i = 0; i < actualParameters.Count; i++)
				{
					// Each formal parameter takes its actual value first. Export parameters are
					// then cleared, so the nested block starts without a value for them.
					this.Parameters[i].SetValue(actualParameters[i], settings);
					if (this.Parameters[i].Definition.Usage == ParameterUsage.Export) 
					{
						this.Parameters[i].ClearValue();
					}
				}

				if (settings.TracePath != null) this.GetTraceRules(settings).EndSection();
			}
			else if (this.Parameters != null && this.Parameters.Count > 0)
			{
				throw new ArgumentException("Number of actual and formal parameters differ. Block= " + this.OwnerName);
			}
		}

		/// <summary>
		/// Sets the returned values of the prameters.
		/// </summary>
		internal void FinalizeParameters(ICheckSettings settings)
		{
			if (this.Parameters != null)
			{
				if (settings.TracePath != null) this.GetTraceRules(settings).BeginSection("FinalizeParameters");
				
				// Each parameter takes the value the block ends with, for CopyParameters or the
				// caller to pass back.
				for (int i = 0; i < this.Parameters.Count; i++)
				{
					this.Parameters[i].SetReturnedValue(settings);
				}

				if (settings.TracePath != null) this.GetTraceRules(settings).EndSection();
			}
		}

		/// <summary>
		/// Takes the value of the parameters and assigns it to the actual parameters.
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="actualParameters"></param>
		internal void CopyParameters(ICheckSettings settings, IExpressionCollection actualParameters)
		{
            // Used when the rules are skipped. The returned values go back to the actual
            // parameters, with the keep usage that GetKeepUsage derives for field arguments.
            if (actualParameters != null && actualParameters.Count > 0)
			{
				if (this.Parameters == null || actualParameters.Count != this.Parameters.Count)
				{
					throw new ArgumentException("Number of actual and formal parameters differ. Block= " + this.OwnerName);
				}
				if (settings.TracePath != null) this.GetTraceRules(settings).BeginSection("CopyParameters");
				for (int i = 0; i < actualParameters.Count; i++)
				{
					this.Parameters[i].AssignReturnedValue(actualParameters[i], GetKeepUsage(actualParameters[i] as Field), settings);
				}
				if (settings.TracePath != null) this.GetTraceRules(settings).EndSection();
			}
		}

		internal bool HaveParametersChanged(ICheckSettings settings, IExpressionCollection actualParameters)
		{
			bool result = false;
			if (actualParameters != null && actualParameters.Count > 0)
			{
				for (int i = 0; i < actualParameters.Count; i++)
				{
					// The short-circuit || stops calling HasValueChanged after the first changed
					// parameter.
					result = result || this.Parameters[i].HasValueChanged(actualParameters[i], settings);
				}
			}
			
			return result;
		}

		internal bool IsExecuteRulesNeeded(ICheckSettings settings, IExpressionCollection actualParameters)
		{
			// Rules run again when the block was changed, was never checked, or receives different
			// parameter values.
			return this.IsJustChanged || this.BlockStatus == ValidationStatus.NotChecked || this.HaveParametersChanged(settings, actualParameters);
		}
		
		protected internal TraceRules GetTraceRules(ICheckSettings settings)
		{
			return ((settings as CheckSettings).TraceRules);
		}

		protected internal virtual IStatementCollection GetStatements()
		{
			return Definition.Statements;
		}

		/// <summary>
		/// The full path initialises the check settings and the block, sets parameters, runs the
		/// statements, collects the parameters and ends the check. The active check kind is saved
		/// first and restored after EndExecuteRules.
		/// </summary>
		protected internal void ExecuteRules(ICheckSettings settings, IExpressionCollection actualParameters)
		{
			TraceRules trace = null;
			if (settings.TracePath != null) trace = this.GetTraceRules(settings);
			if (trace != null)
			{
				trace.BeginSection("DATABLOCK");
				if (!string.IsNullOrEmpty(this.OwnerName))
				{
					trace.WriteItem("Owner", this.OwnerName);
					trace.WriteItem("MetaName", this.Definition.HierarchicalName);
				}
			}
			IStatementCollection statements = this.GetStatements();
			if (statements != null && this.IsExecuteRulesNeeded(settings, actualParameters))
			{
				if (trace != null) trace.WriteItem("Action", "InitCheck");
				CheckSettings checkSettings = settings as CheckSettings;
				CheckKind activeCheckKind = checkSettings.ActiveCheckKind;
				checkSettings.InitializeForCheck();
				this.InitExecuteRules();
				this.InitializeParameters(settings, actualParameters);
				this.ExecuteRules(checkSettings, statements, RouteStatus.Ask);
				this.FinalizeParameters(settings);
				if (trace != null) trace.BeginSection("EndCheck");
				this.EndExecuteRules(settings);
				checkSettings.ActiveCheckKind = activeCheckKind;
				if (trace != null) trace.EndSection();
			}
			else
			{
                // Without a rerun, an unstable block still brings its previous route status up to
                // date once, and parameters are copied back either way.
                if (_isUnstable)
                {
                    if (trace != null) trace.WriteItem("Action", "Update Previous Route Status");
                    UpdatePreviousRouteStatus();
                }
                else if (trace != null) trace.WriteItem("Action", "No check needed");
				
                this.CopyParameters(settings, actualParameters);
            }
			if (trace != null) trace.EndSection();
		}

        /// <summary>
        /// Passes the update to each field and group, then clears the flag, so it runs at most once
        /// after each FinalizeCheck.
        /// </summary>
        protected internal virtual void UpdatePreviousRouteStatus()
        {
            if (_isUnstable)
            {
                if (this.HasChildren)
                {
                    foreach (Field field in this.Fields)
                    {
                        field.UpdatePreviousRouteStatus();
                    }

                    if (this.Groups != null)
                    {
                        foreach (Group group in this.Groups)
                        {
                            group.UpdatePreviousRouteStatus();
                        }
                    }
                }
                _isUnstable = false;
            }
        }


		/// <summary>
		/// Dermines the DataBlock.BlockStatus according to the status of the fields
		/// </summary>
		private void DetermineBlockStatus(ICheckSettings settings)
		{
			if (this.HasChildren)
			{
				// Off-route fields are ignored only when reachability comes from the datamodel
				// definition.
				this.UpdateBlockStatus(this.Fields, settings.ReachabilityRouteInformationSource == RouteInformationSource.DatamodelDefinition);
			}
			if (this._blockStatus == ValidationStatus.NotChecked) this._blockStatus = ValidationStatus.NotChecked;
		}

		protected internal void ExecuteRules(CheckSettings settings, IStatementCollection statements, RouteStatus statusInBlock)
		{
			if (statements != null)
			{
				// Statements run strictly in order, each one seeing the effects of those before
				// it.
				foreach (IStatement statement in statements)
				{
					this.ExecuteStatement(settings, statement, statusInBlock);
				}
			}
		}

		protected internal virtual void ExecuteStatement(CheckSettings settings, IStatement statement, RouteStatus statusInBlock)
		{
			// Dispatches on the statement kind; a kind not listed throws.
			switch (statement.StatementStructure)
			{
				case StatementStructure.Route :
					this.ExecuteStatement(settings, statement as IRouteStatement, statusInBlock);
					break;
				case StatementStructure.ForLoop :
					this.ExecuteStatement(settings, statement as IForLoopStatement, statusInBlock);
					break;
				case StatementStructure.Assignment :
					this.ExecuteStatement(settings, statement as IAssignmentStatement);
					break;
				case StatementStructure.IfThenElse :
					this.ExecuteStatement(settings, statement as IIfThenElseStatement, statusInBlock);
					break;
				case StatementStructure.Check :
					this.ExecuteStatement(settings, statement as ICheckStatement);
					break;
				case StatementStructure.ProcedureCall :
					this.ExecuteStatement(settings, statement as IProcedureCallStatement);
					break;
				case StatementStructure.Lookup :
					this.ExecuteStatement(settings, statement as ILookupStatement);
					break;
				case StatementStructure.Piping :
					this.ExecuteStatement(settings, statement as IPipingStatement, statusInBlock);
					break;
				default :
					throw new ArgumentException("Unexpected statement");
			}
		}

		/// <summary>
		/// Builds the lookup information for an external: one key assignment per key, holding the
		/// start value names that resolve to data fields (others are dropped), plus the return
		/// field name as text. It is stored on the external, which is returned for piping; when the
		/// main field is not an External, null is returned.
		/// </summary>
		private External ExecuteStatement(CheckSettings settings, ILookupStatement statement)
		{
			External externalField = EvalExpression(statement.MainField, settings) as External;

			if (externalField != null)
			{
				LookupInformation lookupInformation = new LookupInformation(externalField);
				KeyAssignmentCollection keyAssignments = lookupInformation.KeyAssignments as KeyAssignmentCollection;

				foreach (IKeyAssignment keyAssignmentElement in statement.KeyAssignments)
				{
					KeyAssignment keyAssignment = keyAssignments.Add(keyAssignmentElement.KeyName);
					foreach (INameExpression startValueField in keyAssignmentElement.StartValueFields)
					{
						IDataField startValueFieldDataField = EvalExpression(startValueField, settings) as IDataField;
						if (startValueFieldDataField != null)
						{
							keyAssignment.Add(startValueFieldDataField);
						}
					}
				}

				if (statement.ReturnField != null)
				{
					lookupInformation.ReturnField = EvaluateName(statement.ReturnField, settings, this);
				}

				externalField.LookupInformation = lookupInformation;
			}
			return externalField;
		}

		/// <summary>
		/// Executes an edit (assigns the value of the routestatement to the destination edit).
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="check"></param>
		/// <param name="target"></param>
		private void AssignCheckResultToEditType(CheckSettings settings, BaseCheck check, IRouteStatement target)
		{
			// Writes a check outcome into an enumeration field through the category codes of its
			// type. A passed check gives FieldOk, a failed hard check HardError, and a failed
			// signal that is not suppressed SoftError. A suppressed signal gives Suppressed only
			// for a system-typed target and otherwise no value, which clears the field.
			IExpression value = EvalExpression(target.MainField, settings);
			if (value != null)
			{
				IDataValueOwner dataValueOwner = value as IDataValueOwner;
				if (check != null)
				{
					if (check.RouteStatus == DataStructure.CheckStatus.Relevant)
					{
						IEnumerationType enumType = (target.MainField as IMetaEntityItem).MetaEntity.GetType(target.MainField.TypeName) as IEnumerationType;
						if (enumType != null)
						{
							int? targetValue;
							targetValue = null;
							ICheckValue checkValue = check.Value;
							if (checkValue.Value) targetValue = enumType.Categories[(int)EditValue.FieldOk].Code;
							else
								if (checkValue.Kind == CheckKind.Check) targetValue = enumType.Categories[(int)EditValue.HardError].Code;
							else
								if (!checkValue.IsSuppressed) targetValue = enumType.Categories[(int)EditValue.SoftError].Code;
							else
								if (target.MainField.TypeName.TypeNameStructure == TypeNameStructure.System) targetValue = enumType.Categories[(int)EditValue.Suppressed].Code;

							// The current value decides whether the target may be overwritten.
							IDataValue oldValue = dataValueOwner.GetValue(settings);

							// The target must hold enumeration data. A response is overwritten
							// only when its code matches one of the categories at positions 0 to
							// 2, so a value outside those stays in place.
							bool isValidTarget = oldValue.DataType == DataType.Enumeration;
							if (isValidTarget && oldValue.AnswerStatus == AnswerStatus.Response)
							{
								IEnumerationValue isValidTargetDataValue = oldValue as IEnumerationValue;
								isValidTarget = false;
								for (int i = 0; i <= 2; i++)
								{
									isValidTarget = isValidTarget || enumType.Categories[i].Code == isValidTargetDataValue.Value;
								}
							}
							if (isValidTarget)
							{
								if (targetValue.HasValue)
								{
									IDataExpressionValue dataValue = new EnumerationExpressionValue((int)targetValue);
									dataValueOwner.Assign(dataValue.ToCoreDataValue());
								}
								else
								{
									dataValueOwner.Clear();
								}
							}
						}
					}
					else
					{
						// A check that is not relevant clears the edit field.
						dataValueOwner.Clear();
					}
				}
			}
		}

		private void ExecuteStatement(CheckSettings settings, IPipingStatement statement, RouteStatus statusInBlock)
		{
			// For a check source, the check runs and the target route is executed with the check,
			// which may force Keep, before the outcome is written into the edit field. For a
			// lookup source, the target route receives the external. Any other source runs before
			// its target.
			switch (statement.SourceAction.StatementStructure)
			{
				case StatementStructure.Check :	
					this.ExecuteStatement(settings, statement.SourceAction, statusInBlock);
					ICheckStatement sourceCheckStatement = statement.SourceAction as ICheckStatement;
					BaseCheck sourceCheck = GetObject(sourceCheckStatement.Check, settings) as BaseCheck;
					this.ExecuteStatement(settings, statement.TargetAction, null, sourceCheck, statusInBlock);
					AssignCheckResultToEditType(settings, sourceCheck, statement.TargetAction);

					break;
					
				case StatementStructure.Lookup:
					External pipedExternal = this.ExecuteStatement(settings, statement.SourceAction as ILookupStatement);
					this.ExecuteStatement(settings, statement.TargetAction , pipedExternal, null, statusInBlock);
					break;
				default :						
					this.ExecuteStatement(settings, statement.SourceAction, statusInBlock);
					this.ExecuteStatement(settings, statement.TargetAction, statusInBlock);
					break;				
			}
		}
		
		private void ExecuteStatement(CheckSettings settings, IRouteStatement statement, RouteStatus statusInBlock)
		{
			// A plain route has no piped external and no check.
			ExecuteStatement(settings, statement, null, null, statusInBlock);
		}

		private void ExecuteStatement(CheckSettings settings, IRouteStatement statement, External pipedExternal, BaseCheck check, RouteStatus statusInBlock)
		{
			TraceRules trace = null;
			if (settings.TracePath != null)
			{
				trace = settings.TraceRules;
				trace.BeginSection("ROUTESTATEMENT");
				trace.WriteItem("MainField", statement.MainField.ToString());
				trace.WriteItem("Method", Enum.GetName(typeof(RouteMethod), statement.Method));
			}

			// The statement's method is used unless a piped check changes it below.
			RouteMethod method = statement.Method;

			bool isCheckingEditField = false;
			if (check != null)
			{
				ILocalNameExpression mainField = statement.MainField;
				// The target counts as a checked edit field when its type is not a system type and
				// the check is a relevant signal.
				isCheckingEditField = mainField != null && mainField.TypeName != null
					&& mainField.TypeName.TypeNameStructure != TypeNameStructure.System
					&& check.RouteStatus == DataStructure.CheckStatus.Relevant && check.Value != null && check.Value.Kind == CheckKind.Signal;
				// With a check present, the method becomes Keep unless the target is such an edit
				// field and the signal is suppressed; only then does the statement's own method
				// apply.
				if (!isCheckingEditField || !check.Value.IsSuppressed) method = RouteMethod.Keep;
			}
			
			if (method != RouteMethod.Keep && statement.MainField != null && statement.MainField.ObjectStructure == ObjectStructure.Field)
			{
				_conditions.Clear();	// in this situation we still have to clear the _conditions (fire 24072) (in later versions we need to clear the conditions during the check)
			}

			// A name that does not resolve to a route object is ignored.
			NamedRouteObject field = this.GetObject(statement.MainField, settings) as NamedRouteObject;
			if (field != null)
			{
				if (trace != null)
				{
					trace.WriteItem("obtainedField", field.Key);
				}
				
				if (field is DataField)
				{
					DataField dataField = field as DataField;
					if (pipedExternal != null)
					{
						// A piped lookup hands its information and its return field to the data
						// field before the field is routed.
						dataField.LookupInformation = pipedExternal.LookupInformation;
						pipedExternal.AssignReturnField(dataField);
					}		
					else if (isCheckingEditField)
					{
						check.CustomEditFieldName = dataField.FullName;
					}
					CheckField(settings, method, dataField, statusInBlock);
				}
				else if (field is BlockField)
				{
					BlockField blockField = field as BlockField;
					IExpressionCollection actualParameters = null;
					if (statement.ParameterValues.Count > 0)
					{
						// Block arguments are evaluated as expressions, not values, so fields
						// reach the nested block as objects it can write back to.
						actualParameters = EvalExpressions(statement.ParameterValues, settings, null); 
					}

					this.CheckField(settings, method, blockField, actualParameters, statusInBlock);

					if (statement.ParameterValues.Count > 0)
					{
						// After the nested block has run, fields passed to export or transit
						// parameters get the Keep route.
						KeepParameters(settings, blockField.DataBlock.Parameters, statement.ParameterValues, actualParameters);		
					}
				}
				else if (field is Group)
				{
					Group group = field as Group;
					CheckGroup(settings, method, group, statusInBlock);	
				}
			}
			if (trace != null) trace.EndSection();
		}

		/// <summary>
		/// Only export and transit parameters whose argument is a field are kept; import parameters
		/// and non-field arguments are left alone. A count mismatch throws.
		/// </summary>
		private void KeepParameters(CheckSettings settings, IdentifiableParameterCollection identifiableParameterCollection, MetaExpressions.IExpressionCollection definedValues, IExpressionCollection actualParameters)
		{
			if (actualParameters != null && actualParameters.Count > 0)
			{
				if (identifiableParameterCollection == null || actualParameters.Count != identifiableParameterCollection.Count)
				{
					throw new ArgumentException(@"Keep Parameters: Number of actual and formal parameters differ.");
				}
				
				for (int i = 0; i < actualParameters.Count; ++i)
				{
					ParameterUsage usage = identifiableParameterCollection[i].Definition.Usage;
					if (usage == ParameterUsage.Export || usage == ParameterUsage.Transit)
					{
						INamedDataObject actualParameter = actualParameters[i] as INamedDataObject;
						if (actualParameter != null && actualParameter.ObjectKind == NamedDataObjectKind.Field)
						{
							this.KeepAssignedField(actualParameter as Field);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks a field individually or in combination with the cktype (controls all indivual checks/compares).
		/// </summary>
		protected internal virtual void CheckField(ICheckSettings settings, RouteMethod method, DataField routeField, RouteStatus statusInBlock)
		{
			// Virtual routing hooks, so a derived block can change how data fields, block fields
			// and groups are routed.
			routeField.Check(method, statusInBlock);
		}
		protected internal virtual void CheckField(ICheckSettings settings, RouteMethod method, BlockField routeField, IExpressionCollection actualParameters, RouteStatus statusInBlock)
		{
			routeField.ExecuteRules(settings, method, actualParameters, statusInBlock);
		}
		protected internal virtual void CheckGroup(ICheckSettings settings, RouteMethod method, Group group, RouteStatus statusInBlock)
		{
			group.Check(settings, method, statusInBlock);
		}
		
		/// <summary>
		/// The index must be an integer local. Both bounds are evaluated once before the loop, and
		/// the body runs for every value from lower to upper inclusive. Example: bounds 1 and 3 run
		/// the body three times with the index set to 1, 2, 3. A lower bound above the upper bound
		/// runs nothing.
		/// </summary>
		private void ExecuteStatement(CheckSettings settings, IForLoopStatement statement, RouteStatus statusInBlock)
		{
			TraceRules trace = null;
			if (settings.TracePath != null) trace = this.GetTraceRules(settings);
			if (trace != null)
			{
				trace.BeginSection("FOR");
				trace.WriteItem("index", statement.IndexVariable.Name);
			}
			DataLocal indexVar = this.GetObject(statement.IndexVariable, settings) as DataLocal;
			if (indexVar != null && indexVar.Value.DataType == DataType.Integer)
			{
				IDataValue<decimal> intValue = indexVar.Value as IDataValue<decimal>;

				int? indexLowerBound = EvalIndexExpression(statement.LowerBound, settings);
				int? indexUpperBound = EvalIndexExpression(statement.UpperBound, settings);
				if (indexLowerBound.HasValue && indexUpperBound.HasValue)
				{
					if (trace != null)
					{
						trace.WriteItem("lowerbound", indexLowerBound.Value.ToString());
						trace.WriteItem("upperbound", indexUpperBound.Value.ToString());
					}
					if (indexLowerBound <= indexUpperBound)
					{
						for (decimal i = (decimal)indexLowerBound; i <= (decimal)indexUpperBound; ++i)
						{
							intValue.Value = i;
							if (trace != null)
							{
								trace.BeginSection("BODY");
								trace.WriteItem(statement.IndexVariable.Name, intValue.Value.ToString());
							}
							this.ExecuteRules(settings, statement.Body, statusInBlock);
							if (trace != null) trace.EndSection();
						}
					}
				}
			}
			if (trace != null) trace.EndSection();
		}

		private void ExecuteStatement(CheckSettings settings, IIfThenElseStatement statement, RouteStatus statusInBlock)
		{
			// The condition is wrapped with this block so that its names resolve here.
			Condition condition = new Condition(statement.Condition, this);
			
			TraceRules trace = null;
			if (settings.TracePath != null) trace = this.GetTraceRules(settings);
			if (trace != null)
			{
				trace.BeginSection("IF");
				trace.WriteItem("Condition", statement.Condition.Expression.ToString());
			}
			// An undecided condition runs neither branch and pushes nothing.
			if (condition.Eval(settings) != null)
			{
				// Pushed for the duration of the branch, so checks run inside it receive the
				// condition through _conditions.
				this._conditions.Push(condition);
				try 
				{
					if (trace != null)
					{
						trace.BeginSection("ConditionValue");
						trace.WriteItem("Value", System.Xml.XmlConvert.ToString((bool)condition.Value));
						trace.EndSection();
					}

					if (condition.Value == true)
					{
						if (trace != null) trace.BeginSection("THEN");
						this.ExecuteRules(settings, statement.ThenBranch, statusInBlock);
						if (trace != null) trace.EndSection();
					}
					else
					{
						if (statement.ElseBranch != null)
						{
							if (trace != null) trace.BeginSection("ELSE");
							this.ExecuteRules(settings, statement.ElseBranch.Statements, statusInBlock);
							if (trace != null) trace.EndSection();
						}
					}
				}
				finally
				{
					// The count test is needed because a route statement inside the branch may
					// already have cleared the stack.
					if (this._conditions.Count > 0) this._conditions.Pop();
				}
			}
			if (trace != null) trace.EndSection();
		}

		protected internal virtual void CheckBaseCheck(CheckSettings settings, BaseCheck check, Condition evaluatedCheck)
		{
			// The check receives the active check kind, its evaluated condition and the enclosing
			// IF conditions.
			check.Check(settings.ActiveCheckKind, evaluatedCheck, this._conditions);
		}
		
		private void ExecuteStatement(CheckSettings settings, ICheckStatement statement)
		{
			TraceRules trace = null;
			if (settings.TracePath != null) trace = this.GetTraceRules(settings);
			if (trace != null)
			{
				trace.BeginSection("CheckStatement");
				trace.WriteItem("Check", statement.Check.ToString());
			}
			BaseCheck check = this.GetObject(statement.Check, settings) as BaseCheck;
			if (check != null)
			{
				// The condition also carries the check's involving fields.
				Condition condition = new Condition(check.Expression, check.Involving ,this);

				if (trace != null) trace.WriteItem("Condition", check.Expression.ToString());

				// When the condition is undecided, the check is not run and the block status is
				// not touched.
				bool? value = condition.Eval(settings);
				if (value != null)
				{
					this.CheckBaseCheck(settings, check, condition);

					if (trace != null)
					{
						trace.WriteItem("Value", System.Xml.XmlConvert.ToString((bool)value));
						trace.WriteItem("Kind", Enum.GetName(typeof(CheckKind), settings.ActiveCheckKind));
						if (check.InvolvedFields.Count > 0)
						{	
							trace.BeginSection("InvolvedFields");
							for (int i = 0; i < check.InvolvedFields.Count; ++i)
							{
								trace.WriteItem("field" + i, check.InvolvedFields[i].Name);
							}
							trace.EndSection();
						}
					}
					// Only a check that actually ran can raise the block status.
					UpdateBlockStatus(check);
				}
			}
			if (trace != null) trace.EndSection();
		}

		/// <summary>
		/// Scans the fields and stops as soon as the block is Dirty, since no further field can
		/// change it then.
		/// </summary>
		private void UpdateBlockStatus(IFieldCollection fields, bool ignoreOffRouteFields)
		{
			if (fields != null)
			{
				foreach (Field field in fields)
				{
					if (this.BlockStatus == ValidationStatus.Dirty) break;
					
					this.UpdateBlockStatus(field, ignoreOffRouteFields);
				}
			}
		}

		private void UpdateBlockStatus(ArrayField arrayField, bool ignoreOffRouteFields)
		{
			if (arrayField != null)
			{
				// Only items the array has already created are examined; the enumerator is reset
				// before use.
				IEnumerator<IField> it = arrayField.GetCreatedItems();
				it.Reset();
				while (it.MoveNext() && this.BlockStatus != ValidationStatus.Dirty)
				{
					this.UpdateBlockStatus(it.Current as Field, ignoreOffRouteFields);
				}
			}
		}

		private void UpdateBlockStatus(Field field, bool ignoreOffRouteFields)
		{
			if (this.BlockStatus != ValidationStatus.Dirty)
			{
				DataField dataField = field as DataField;
				if (dataField != null)
				{
					// A data field makes the block Dirty when it holds an out-of-range value or a
					// route error, unless off-route fields are ignored and this one is off route.
					if ((!ignoreOffRouteFields || field.RouteStatus != RouteStatus.OffRoute) && (dataField.OutOfRangeValue != null || dataField.HasRouteError()))
					{
						this._blockStatus = ValidationStatus.Dirty;
						return;
					}
				}
				else
				{
					BlockField blockField = field as BlockField;
					if (blockField != null)
					{
						// A nested block's status is adopted when it is greater in enum order than
						// the current one.
						if ((!ignoreOffRouteFields || field.RouteStatus != RouteStatus.OffRoute) && Prevails(this.BlockStatus, blockField.BlockStatus))
						{
							this._blockStatus = blockField.BlockStatus;
							return;
						}
					}
					else
					{
						// Anything that is neither a data field nor a block field is treated as an
						// array and its created items are scanned.
						this.UpdateBlockStatus(field as ArrayField, ignoreOffRouteFields);
					}					
				}
			}
		}

        /// <summary>
        /// Returns true if status of current is lower than the new value
        /// </summary>
        /// <param name="current"></param>
        /// <param name="newvalue"></param>
        /// <returns></returns>
        internal static bool Prevails(ValidationStatus current, ValidationStatus newvalue)
		{
			// Compares the underlying enum values, so the declared order of ValidationStatus
			// decides which status wins.
			return current < newvalue;
		}

		private void UpdateBlockStatus(BaseCheck check)
		{
			if (this.BlockStatus != ValidationStatus.Dirty)
			{
				ICheckValue checkValue = check.Value;
				// Only a failed check with involved fields counts: a hard check makes the block
				// Dirty and a signal makes it Suspect. A Dirty block keeps its status.
				if (!checkValue.Value && check.InvolvedFields.Count > 0)
				{
					switch (checkValue.Kind)
					{
						case CheckKind.Check :
							this._blockStatus = ValidationStatus.Dirty;
							break;
						case CheckKind.Signal :
							this._blockStatus = ValidationStatus.Suspect;
							break;
					}
				}
			}
		}

		protected internal virtual IProcedure GetUserDefinedProcedure(string procName)
		{
			// The name is looked up in the main owner's procedure definitions; a null name gives
			// null.
			if (procName != null) return MainDataOwner.GetUserDefinedProcedure(MainDataOwner.Definition.Procedures[procName]);
			return null;
		}

		protected internal virtual IUserDefinedFunction GetUserDefinedFunction(string procName)
		{
			if (procName != null) return MainDataOwner.GetUserDefinedFunction(MainDataOwner.Definition.Procedures[procName]);
			return null;
		}

		/// <summary>
		/// System procedures come from the standard procedure list and datamodel procedures from
		/// the main owner; when none is found, the call throws.
		/// </summary>
		protected internal virtual void ExecuteStatement(CheckSettings settings, IProcedureCallStatement statement)
		{
			TraceRules trace = null;
			if (settings.TracePath != null)
			{
				trace = settings.TraceRules;
				trace.BeginSection("PROCEDURECALL");
			}

			IProcedure procedure = null;
			switch (statement.Procedure.ProcedureNameStructure)
			{
				case ProcedureNameStructure.System :
					procedure = ExpressionContext.StandardProcedures.GetItem((statement.Procedure as ISystemProcedureName).Identifier);
					break;
				case ProcedureNameStructure.Datamodel :
					procedure = this.GetUserDefinedProcedure((statement.Procedure as IDatamodelProcedureName).Name);
					break;
			}
			if (procedure == null)
			{
				throw new ArgumentException("No procedure found for " + statement.Procedure);
			}

			MetaExpressions.IExpressionCollection arguments = statement.Arguments;
			StandardProcedure standardProcedure = procedure as StandardProcedure;
			if (standardProcedure != null)
			{
				if (trace != null)
				{
					string name = Enum.GetName(typeof(ProcedureIdentifier), standardProcedure.ID);
					if (arguments != null) name = name + "(" + arguments.ToString() + ")";
					trace.WriteItem("systemProcedure", name);
				}
				IExpressionValueCollection expressionValues = null;
				External arrayOrExternalArgument = null;
				ArrayField arrayFIeldArgument = null;
				if (arguments != null)
				{
					int first = 0;

					// External and array procedures take their first argument as an object, not a
					// value, so value evaluation starts at the second argument.
					if (standardProcedure is ExternalProcedure)
					{
						arrayOrExternalArgument = this.EvalExpression(arguments[0], settings) as External;
						first = 1;
					}
					if (standardProcedure is ArrayProcedure)
					{
						arrayFIeldArgument = this.EvalExpression(arguments[0], settings) as ArrayField;
						first = 1;
					}
					expressionValues = this.EvalExpressionValues(arguments, settings, null, first);
				}
				// When the leading argument does not resolve to an External or an ArrayField, the
				// value-procedure branch is tried, and any other procedure throws.
				if (arrayOrExternalArgument != null)
				{
					(standardProcedure as ExternalProcedure).Evaluate(settings, arrayOrExternalArgument, expressionValues);
				}
				else if (arrayFIeldArgument != null)
				{
					(standardProcedure as ArrayProcedure).Evaluate(settings, arrayFIeldArgument, expressionValues);
				}
				else if (standardProcedure is ValueProcedure)
				{	
					(standardProcedure as ValueProcedure).Evaluate(settings, expressionValues);
				}
				else
				{
					throw new ArgumentException("Unhandled procedure");
				}
			}
			else
			{
				UserDefinedProcedure udp = procedure as UserDefinedProcedure;
				if (udp != null)
				{
					if (trace != null)
					{
						string name = udp.Name;
						if (arguments != null) name = name + "(" + arguments.ToString() + ")";
						trace.WriteItem("UserDefinedProcedure", name);
					}
					IProcedureDefinition definition = udp.Definition as IProcedureDefinition; 
					// Procedures declared as WCF service aliens go to CallWcfAlienProcedure; all
					// others are evaluated in their own block with the arguments as expressions.
					if (definition.Alien != null && definition.Alien.Kind == AlienKind.WcfService)
					{
						this.CallWcfAlienProcedure(definition, arguments, settings);
					}
					else
					{
						IExpressionCollection evaluatedArguments = null;
						if (arguments != null)
						{
							evaluatedArguments = EvalExpressions(arguments, settings, null);
						}
						udp.Evaluate(settings, evaluatedArguments);
						if (arguments != null)
						{
							// Fields passed to export or transit parameters of the procedure are
							// kept afterwards.
							KeepParameters(settings, udp.DataBlock.Parameters, arguments, evaluatedArguments);
						}
					}
				}
			}
			if (trace != null) trace.EndSection();
		}
		
		protected internal virtual IWcfServiceClientProxyProvider GetWcfServiceClientProxyProvider()
		{
			// Requires DataRecord, so the main owner must be a HierarchicalDataRecord.
			return this.DataRecord.DataModel.WcfServiceClientProvider;
		}

		/// <summary>
		/// Turns the call arguments into untyped values for a WCF service call.
		/// </summary>
		protected internal virtual void CallWcfAlienProcedure(IProcedureDefinition procDef, MetaExpressions.IExpressionCollection arguments, CheckSettings settings, IExpressionCollection evaluatedArguments = null, INamedDataObject namedTarget = null, bool reThrow = false)
		{
			#region Parsing Alien Setttings
			IAlienDefinition   alien       = procDef.Alien;
			#endregion
			
			#region Parsing Arguments
			List<object> args = new List<object>();

			// A procedure without a TypeName treats its last argument as the target, which is
			// resolved below instead of being converted. Example: three arguments and no TypeName
			// give two converted values; with a TypeName all three are converted.
			int argumentsCount = arguments.Count - 1;

			if (procDef.TypeName != null) 
			{
				argumentsCount++;
			}
			else 
			{
				MetaExpressions.IExpression namedTargetExpression = arguments[argumentsCount];
				IBaseTypeName nameTypeName = namedTargetExpression.TypeName;

				namedTarget = EvalExpression(namedTargetExpression, settings) as INamedDataObject;
			}
			
			for (int j = 0 ; j < argumentsCount ; j++) 
			{
				// Arguments evaluated earlier are reused where their index is available; the rest
				// are evaluated here.
				IExpression actualParameter = (evaluatedArguments != null && j < evaluatedArguments.Count) ? 
					evaluatedArguments[j] :
					EvalExpression(arguments[j], settings);					// procedure parameter in call

				// makes an 'untyped' object value with parameter values that will be given to the WCF call
				args.Add(ToExpressionValue(actualParameter, settings, ExpressionContext.GetDefaultValue(arguments[j]), null).UntypedValue);
			}
			#endregion
		}

		/// <summary>
		/// Wraps a raw object as a data value only when its runtime type fits the wanted type
		/// structure (string or decimal); any other pairing gives null.
		/// </summary>
		private static IDataValue ToDataValue(object value, TypeStructure desiredType)
		{
			switch (desiredType)
			{
				case TypeStructure.String :
					if (value is string) return new DataValues.StringValue(value as string);
					break;
				case TypeStructure.Integer :
					if (value is decimal) return new DataValues.IntegerValue((decimal)value);
					break;
				case TypeStructure.Real :
					if (value is decimal) return new DataValues.RealValue((decimal)value);
					break;
			}
			return null;
		}
        
        /// <summary>
        /// A data-field function is allowed when the arguments are valid and any of them names a
        /// data value owner. Two arguments whose second is a special answer or an answer status
        /// also qualify.
        /// </summary>
        private static bool AreAllowedDataFieldArguments(IExpressionCollection arguments, ICheckSettings checkSettings)
        {
            if (AreValid(checkSettings, arguments))
            {
                foreach (IExpression expression in arguments)
                {
                    if (EqualDataFieldFunction.IsNamedDataValueOwner(expression))
                    {
                        return true;
                    }
                }

                if (arguments.Count == 2)
                {
                    switch (arguments[1].ExpressionKind)
                    {
                        case ExpressionKind.SpecialAnswer:
                        case ExpressionKind.AnswerStatus:
                            return true;
                    }
                }
            }

            return false;
        }

		/// <summary>
		/// System functions are tried by kind. Data-field functions come first, with raw
		/// expressions; if their arguments are not allowed, the function is fetched again with
		/// GetFunction(expression, false) and the remaining kinds are tried. User-defined functions
		/// give a value only for a response. Every failed path ends in the default value carrying
		/// the last status.
		/// </summary>
		protected internal virtual IExpression EvalExpression(IAppliedFunctionExpression expression, ICheckSettings checkSettings, InvolvedFieldCollection involvedFields)
		{
			ExpressionStatus status = ExpressionStatus.Erroneous;
            if (expression.FunctionName.FunctionNameStructure == FunctionNameStructure.System)
			{
				ComputableFunction function = ExpressionContext.GetFunction(expression);
				if (function != null)
				{
				    if (function is DataFieldFunction)
					{
                        IExpressionCollection dataFieldFunctionarguments = EvalExpressions(expression.Arguments, checkSettings, involvedFields);
                        
                        if (AreAllowedDataFieldArguments(dataFieldFunctionarguments, checkSettings))
                        {
                            return (function as DataFieldFunction).Evaluate(dataFieldFunctionarguments, checkSettings);
                        }

                        function = ExpressionContext.GetFunction(expression, false);
					}

				    if (function is ValueFunction)
					{
						ValueFunction valueFunction = function as ValueFunction;
						IExpressionValueCollection arguments = null;
						arguments = this.EvalExpressionValues(expression.Arguments, checkSettings, involvedFields);
						// The arguments' combined status decides whether evaluation runs and is
						// copied onto the result, so an Unknown input yields an Unknown result.
						status = arguments.ExpressionStatus;
						if (IsValid(checkSettings, status))
						{
							try
							{
								IExpressionValue result = valueFunction.Evaluate(arguments);
								(result as Expression).ExpressionStatus = arguments.ExpressionStatus;
                                return result;
							}
							catch (System.OverflowException ex)
							{
								// An overflow is remembered, so the default returned at the end
								// carries Overflow, which IsValidExpression rejects. Other
								// exceptions are only traced and keep the Erroneous status.
								status = ExpressionStatus.Overflow;
								TraceEvalFunException(checkSettings, expression, ex);
							}
							catch (System.Exception ex)
							{
								TraceEvalFunException(checkSettings, expression, ex);
							}
						}
					}

                    if (function is CheckSettingsFunction)
                    {
                        CheckSettingsFunction checkSettingsFunction = function as CheckSettingsFunction;
                        IExpressionValueCollection arguments = this.EvalExpressionValues(expression.Arguments, checkSettings, involvedFields);

                        // Check-settings functions get the settings themselves and are returned
                        // without any status test.
                        return checkSettingsFunction.Evaluate(checkSettings, arguments);
                    }

					if (function is ExternalFunction)
					{
						ExternalFunction externalFunction = function as ExternalFunction;

						// The first argument must name the external; only the later arguments are
						// turned into values.
						External external = this.EvalExpression(expression.Arguments[0], checkSettings) as External;
						
						IExpressionValueCollection arguments = this.EvalExpressionValues(expression.Arguments, checkSettings, involvedFields, 1);
						status = arguments.ExpressionStatus;
						if (IsValid(checkSettings, status))
						{
							IExpressionValue result = externalFunction.Evaluate(external, arguments);
							(result as Expression).ExpressionStatus = arguments.ExpressionStatus;
							return result;
						}
					}

					if (function is RangeFunction)
					{
						RangeFunction rangeFunction = function as RangeFunction;

						// The second argument supplies the range collection; the first is
						// evaluated as a value with its default.
						RangeCollectionExpression ranges = this.EvalExpression(expression.Arguments[1], checkSettings) as RangeCollectionExpression;

						IExpressionValue left = ToExpressionValue(this.EvalExpression(expression.Arguments[0], checkSettings, involvedFields), checkSettings, ExpressionContext.GetDefaultValue(expression.Arguments[0]), involvedFields);
						status = left.ExpressionStatus;
						if (IsValid(checkSettings, status))
						{
							IExpressionValue result = rangeFunction.Evaluate(left, ranges.RangeCollection);
							(result as Expression).ExpressionStatus = left.ExpressionStatus;
							return result;
						}
					}

					if (function is BlockFunction)
					{
						BlockFunction blockFunction = function as BlockFunction;

						IExpressionCollection arguments = this.EvalExpressions(expression.Arguments, checkSettings, involvedFields);
						IExpressionValue result = blockFunction.Evaluate(arguments, checkSettings);
						(result as Expression).ExpressionStatus = arguments.ExpressionStatus;
						return result;
					}

					if (function is RecordFunction)
					{
						return (function as RecordFunction).Evaluate(this.DataRecord);
					}

					if (function is ExtractNamePartFunction)
					{
						// The array type comes from the meta entity of the first argument, and the
						// array itself from its evaluation; the remaining arguments are the
						// indexes.
						IArrayType arrayType = (expression as IMetaEntityItem).MetaEntity.GetType(expression.Arguments[0].TypeName) as IArrayType;
						INamedDataArray indexableReferencedEntity = this.EvalExpression(expression.Arguments[0], checkSettings) as INamedDataArray;
						IExpressionValueCollection index = this.EvalExpressionValues(expression.Arguments, checkSettings, involvedFields, 1);
						status = index.ExpressionStatus;
						if (IsValid(checkSettings, status))
						{
							IExpression result = (function as ExtractNamePartFunction).Evaluate(arrayType, checkSettings, indexableReferencedEntity, index);
							// The result's status is overwritten only when the indexes were not
							// fully correct.
							if (index.ExpressionStatus != ExpressionStatus.Correct)
							{
								(result as Expression).ExpressionStatus = index.ExpressionStatus;
							}
							return result;
						}
					}
				}
				else
				{
					throw new ArgumentException("No function found for " + expression.ToString());
				}
			}
            else
            {
                // A datamodel function that cannot be found throws; a found one that returns no
                // response falls through to the Erroneous default.
                IUserDefinedFunction udf = this.GetUserDefinedFunction((expression.FunctionName as IDatamodelFunctionName).Name);
                if (udf != null)
                {
                    IExpressionCollection arguments = this.EvalExpressions(expression.Arguments, checkSettings, involvedFields);
                    IDataValue result = udf.Eval(checkSettings as CheckSettings, arguments, expression.Arguments);
                    AnswerStatus status2 = result.AnswerStatus;
                    if (status2 == AnswerStatus.Response)
                    {
                        return ExpressionContext.ToExpressionValue(result);
                    }
                }
                else
                {
                    throw new ArgumentException("No function found for " + expression.ToString());
                }
            }

			// Here status is still Erroneous unless an evaluation above set it, for example to
			// Overflow.
			return ExpressionContext.GetDefaultValue(expression, status);
		}

		private void TraceEvalFunException(ICheckSettings checkSettings, IAppliedFunctionExpression expression, System.Exception ex)
		{
			if (checkSettings.TracePath != null)
			{
				TraceRules trace = (checkSettings as CheckSettings).TraceRules;
				// Inside a section, the error gets its own EvalExpression section; otherwise its
				// item name is prefixed instead.
				bool isSection = trace.Part == TracePart.Section;
				string exceptionType = ex is System.OverflowException ? "OverflowError" : "Error";

				if (isSection)
				{
					trace.BeginSection("EvalExpression");
				}
				else 
				{
					exceptionType = "EvalExpression." + exceptionType;
				}

				// The item is written only when the trace is on attributes at this point.
				if (trace.Part == TracePart.Attributes)
				{
					trace.WriteItem(exceptionType, String.Format("Eval Applied Function {0} in {1}: {2}", expression.ToString(), this.OwnerName, ex.Message));
				}

				if (isSection) trace.EndSection();
			}
		}

		protected internal bool IsLocallyDefinedField(MetaExpressions.IExpression expression)
		{
			// True only for a local name that refers to a field.
			ILocalNameExpression localNameExpression = expression as ILocalNameExpression;
			return localNameExpression != null && localNameExpression.ObjectStructure == ObjectStructure.Field;
		}

		/// <summary>
		/// Gives readable text for the trace; null and unhandled kinds give an empty string.
		/// </summary>
		internal static string GetTraceName(IExpression value)
		{
			if (value != null)
			{
				switch (value.ExpressionKind)
				{
					case ExpressionKind.NamedDataObject :
						return GetTraceName(value as INamedDataObject);
					case ExpressionKind.SpecialAnswer :
						return (value as SpecialAnswerExpression).SpecialAnswer;
					case ExpressionKind.AnswerStatus :
						return Enum.GetName(typeof(AnswerStatus), (value as AnswerStatusExpression).Status);
					case ExpressionKind.ExpressionValue :
						return GetTraceName(value as IExpressionValue);
					case ExpressionKind.RangeCollection :
						return "some rangecollection";
				}
			}
			return string.Empty;
		}

		internal static string GetTraceName(IExpressionValue value)
		{
			IDataExpressionValue dataExpressionValue = value as IDataExpressionValue;
			if (dataExpressionValue != null)
			{
				// Data-backed values are written in their XML form; other values only name their
				// type.
				return DataValues.Convert.ToXml(dataExpressionValue.ToDataValue());
			}
			else
			{
				if (value != null)
				{
					return "Value of type " + Enum.GetName(typeof(ExpressionType), value.ExpressionType);
				}
				return string.Empty;
			}
		}

		internal static string GetTraceName(INamedDataObject value)
		{
			if (value != null)
			{
				NamedDataObjectKind namedDataObjectKind = value.ObjectKind;
				if (namedDataObjectKind == NamedDataObjectKind.Field)
				{
					// Fields are named by their full name, other objects by their key.
					return (value as Field).FullName;
				}
				else
				{
					return value.Key;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Assigns the right-hand side to the object the left-hand side names. Checks and objects
		/// that do not support assignment are skipped, and a right-hand side that is not a valid
		/// expression leaves the target unchanged.
		/// </summary>
		private void ExecuteStatement(CheckSettings settings, IAssignmentStatement statement)
		{
			TraceRules trace = null;
			if (settings.TracePath != null)
			{
				trace = settings.TraceRules;
				trace.BeginSection("ASSIGNMENT");
			}
			IExpression value = this.EvalExpression(statement.LeftHandSide, settings);
			INamedDataObject value1 = value as INamedDataObject;
			if (trace != null)
			{
				trace.BeginSection("LeftHandSide");
				trace.WriteItem("expression", statement.LeftHandSide.ToString());
				trace.WriteItem("obtainedName", GetTraceName(value1));
				trace.EndSection();
			}

			if (value1 != null && value1.ObjectKind != NamedDataObjectKind.Check)
			{
				ISupportAssign toObject = value as ISupportAssign;
				if (toObject != null)
				{
					IExpression newValue = this.EvalExpression(statement.RightHandSide, settings);
					if (trace != null)
					{
						trace.BeginSection("RightHandSide");
						trace.WriteItem("expression", statement.RightHandSide.ToString());
						if (newValue != null) trace.WriteItem("evaluated", GetTraceName(newValue));
					}
					if (IsValidExpression(settings, newValue))
					{
						// assign is not allowed when the rhs cannot be evaluated
						INamedDataObject namedDataObject = newValue as INamedDataObject;
						
						if (namedDataObject != null)
						{
							try
							{
								// If rhs is another NamedDataObject then let the lhs decide if it can accept the assignment
								bool result = toObject.Assign(namedDataObject, settings, GetKeepUsage(value1 as Field));
                                if (trace != null) trace.WriteItem("assign", System.Xml.XmlConvert.ToString(result));
								KeepAssignedField(value1 as Field, trace);	// 30462; 10918; 10705:
							}
							catch (ArgumentOutOfRangeException ex)
							{
								if (trace != null) trace.WriteItem("exception", ex.Message);
							}
						}
						else
						{
							IDataValueOwner toDataValueOwner = toObject as IDataValueOwner;
							if (toDataValueOwner != null)
							{
								// only possible when the lhs is a datavalue owner
								// If rhs is an IExpressionValue then it will be converted to an IDataValue
								// If it is some other expression then
								// - if it is a dataExpressionValue it can be converted to an IDataValue
								// - if it is an AnswerStatusExpression then the rhs is empty
								// - if it is a SpecialAnswerExpression then the rhs is special
								// - othewise, we cannot convert the expression to an IDataValue 
								//			this means that the assignment is not allowed
								IConvertToCoreDataValue convertibleValue = newValue as IConvertToCoreDataValue;
								// Only expressions that can become core data values are assigned;
								// an answer status expression instead clears the target below.
								bool isValid = convertibleValue != null && IsValidExpression(settings, newValue);
								if (isValid)
								{
									try
									{	// this can throw when convertibleValue is a "Definitions.Enumeration"
										ICoreDataValue rhs = convertibleValue.ToCoreDataValue();
										if (trace != null && rhs != null)
										{
											switch (rhs.AnswerStatus)
											{
												case AnswerStatus.SpecialAnswer :
													trace.WriteItem("specialAnswer", rhs.SpecialAnswer);
													break;
												case AnswerStatus.Empty :
													isValid = false;
													trace.WriteItem("status", "empty");
													break;
												case AnswerStatus.Response :
													trace.WriteItem("value", DataValues.Convert.ToXml(rhs as IDataValue));
													break;
											}
										}
										bool result = toDataValueOwner.Assign(rhs);
										if (trace != null) trace.WriteItem("assign", System.Xml.XmlConvert.ToString(result));
									}
									catch (ArgumentOutOfRangeException ex)
									{
										if (trace != null) trace.WriteItem("exception", ex.Message);
									}
								}
								else if (newValue is AnswerStatusExpression)
								{
									toDataValueOwner.Clear();
									if (trace != null) trace.WriteItem("status", "empty");
								}
								// The left-hand field is kept after a valid value assignment.
								if (isValid && value1.ObjectKind == NamedDataObjectKind.Field)
								{
									KeepAssignedField(value1 as Field, trace);	// 30462; 10918; 10705:
								}
							}
							else if (value1.ObjectKind == NamedDataObjectKind.Field && newValue is AnswerStatusExpression)
							{
								// if Lhs is a datafield then answerstatus empty is allowed on rhs. Otherwise how could we clear values?
								(value1 as Field).ClearData();
								if (trace != null) trace.WriteItem("status", "empty");
							}
						}
					}
					if (trace != null) trace.EndSection();
				}
			}
			if (trace != null) trace.EndSection();
		}

		/// <summary>
		/// Under UseResultStatus only Correct passes; under any other behaviour everything except
		/// Overflow passes, including defaults marked Unknown. Null never passes.
		/// </summary>
		private static bool IsValidExpression(ICheckSettings settings, IExpression expression)
		{
			if (expression != null)
			{
				if (settings.ExpressionEvaluationBehaviour == ExpressionEvaluationBehaviour.UseResultStatus)
				{
					return expression.ExpressionStatus == ExpressionStatus.Correct;
				}
				return expression.ExpressionStatus != ExpressionStatus.Overflow;
			}
			return false;
		}

		/// <summary>
		/// The same rule as IsValidExpression, applied to the combined status of a collection.
		/// </summary>
		private static bool AreValid(ICheckSettings settings, IExpressionCollection expressions)
		{
			if (settings.ExpressionEvaluationBehaviour == ExpressionEvaluationBehaviour.UseResultStatus)
			{
				return expressions.ExpressionStatus == ExpressionStatus.Correct;
			}
			return expressions.ExpressionStatus != ExpressionStatus.Overflow;
		}

		/// <summary>
		/// The same rule again, for a bare status.
		/// </summary>
		private static bool IsValid(ICheckSettings settings, ExpressionStatus status)
		{
			if (settings.ExpressionEvaluationBehaviour == ExpressionEvaluationBehaviour.UseResultStatus)
			{
				return status == ExpressionStatus.Correct;
			}
			return status != ExpressionStatus.Overflow;
		}

		/// <summary>
		/// A null field gives None. A block field directly in this block is kept Once when it is
		/// asked or shown, or when it is on Keep and its own block has been checked. Every other
		/// field is kept Recursively, so keeping spreads to its parents.
		/// </summary>
		private KeepUsage GetKeepUsage(Field field)
		{
			if (field != null)
			{
				// Assignments higher in the hierarchy prevent inner fields getting kept to recursively
				// E.G. KEEP is used in Demo.bla to keep projdefs.lng but not populated projdef.button.lng and ARRLAN.Text
				// Demo.instrument populated LNG with answers ADM06 but gets replaced by projdef if projdefs.lng ever kept
				if (StringComparer.OrdinalIgnoreCase.Equals(field.ParentName, this.OwnerName))
				{
					BlockField blockField = field as BlockField;
					if (blockField != null)
					{
						switch (blockField.RouteStatus)
						{
							case RouteStatus.Keep:
								if (blockField.DataBlock.CheckMode != CheckMode.None)
								{
									return KeepUsage.Once;		// Fire 35588, 36002 (36414)
								}
								break;
							case RouteStatus.Ask:
							case RouteStatus.Show:
								return KeepUsage.Once;
						}
					}
				}
				return KeepUsage.Recursively;
			}
			return KeepUsage.None;
		}

		/// <summary>
		/// Assigns route status keep to the given field and all its parents if needed.
		/// If the assignment is not allowed to "bubble up", parents will not receive the status keep.
		/// See also <see cref="GetKeepUsage"/>
		/// </summary>
		/// <param name="field">The field to be kept</param>
		/// <param name="trace">The TraceRules - note that no additional section is started within this method</param>
		public void KeepAssignedField(Field field, TraceRules trace = null)
		{
			// Applies Keep and climbs ParentField while the usage is Recursively; the field where
			// climbing stops is kept as well. Example: for C inside block B inside A, where B
			// belongs to this block and is asked: C is kept, then B is kept with usage Once and
			// the climb stops, so A is untouched.
			Field lastProcessedField = field;
			while (field != null)
			{
				lastProcessedField = field;
				field.ApplyRouteMethod(RouteMethod.Keep, RouteStatus.Keep);
				if (GetKeepUsage(field) == KeepUsage.Recursively)
				{
					field = field.ParentField;
				}
				else
				{
					field = null;
				}
			}

			// The trace records the outermost field that was kept.
			if (trace != null && lastProcessedField != null) 
			{
				trace.WriteItem("keep_assigned_field_lastfield", lastProcessedField.FullName);
			}
		}

		/// <summary>
		/// Determines which of two route methods should get applied.
		/// </summary>
		/// <param name="checkMethod">The key of method result</param>
		/// <param name="fieldMethod">The route method of the field</param>
		/// <returns></returns>
		internal static RouteMethod GetMinimum(RouteMethod checkMethod, RouteMethod fieldMethod)
		{
			// Keep from either side wins, Show from the check beats every other field method, and
			// otherwise the field's method applies. Example: (Show, Ask) gives Show, (Ask, Keep)
			// gives Keep, (Keep, Ask) gives Keep.
			if (checkMethod == RouteMethod.Show)
			{
				if (fieldMethod == RouteMethod.Keep)
				{
					return fieldMethod;
				}
				return RouteMethod.Show;
			}
			if (checkMethod == RouteMethod.Keep)
			{
				return RouteMethod.Keep;
			}
			return fieldMethod;
		}
		#endregion
		#region Preload

		/// <summary>
		/// Walks every nested block, including each member of bounded arrays of blocks, so that
		/// their children are created through the Fields getter; arrays without MaxIndex are
		/// skipped.
		/// </summary>
		protected internal void ExpandFields()
		{
			foreach (Field field in this.Fields)
			{
				BlockField blockField = field as BlockField;
				if (blockField != null)
				{
					blockField.DataBlock.ExpandFields();
				}
				else
				{
					ArrayField arrayField = field as ArrayField;
					if (arrayField != null && arrayField.MemberType.TypeStructure == TypeStructure.BlockName)
					{
						if (arrayField.MaxIndex != null)
						{
							for (int index = arrayField.MinIndex; index <= arrayField.MaxIndex.Value; ++index)
							{
								(arrayField[index] as BlockField).DataBlock.ExpandFields();
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Lazily creates the basic children, which may raise Changed on a checked block, and then
		/// returns the stored collection.
		/// </summary>
		protected internal IdentifiableFieldCollection Fields
		{
			get 
			{ 
				this.GuaranteeChildren(ChildStatus.FieldsChecks);
				return this.GetChildCollection(ObjectStructure.Field, false) as IdentifiableFieldCollection; 
			}
		}

        internal IdentifiableCheckCollection Checks
		{
			get 
            { 
                this.GuaranteeChildren(ChildStatus.FieldsChecks);
                return this.GetChildCollection(ObjectStructure.Check, false) as IdentifiableCheckCollection; 
			}
		}

		internal IdentifiableGroupCollection Groups
		{
			get 
			{ 
				this.GuaranteeChildren(ChildStatus.FieldsChecks);
				// Null when the definition declared no groups.
				return this.GetChildCollection(ObjectStructure.Group, false) as IdentifiableGroupCollection; 
			}
		}
		internal IdentifiableParameterCollection Parameters
		{
			get 
			{ 
				// Reading parameters, externals, locals or function results upgrades the block to
				// the full child set.
				this.GuaranteeChildren(ChildStatus.All);
				return this.GetChildCollection(ObjectStructure.Parameter, false) as IdentifiableParameterCollection; 
			}
		}
		internal IdentifiableExternalCollection Externals
		{
			get 
			{ 
				this.GuaranteeChildren(ChildStatus.All);
				return this.GetChildCollection(ObjectStructure.External, false) as IdentifiableExternalCollection; 
			}
		}
		internal IdentifiableLocalCollection Locals
		{
			get 
			{ 
				this.GuaranteeChildren(ChildStatus.All);
				return this.GetChildCollection(ObjectStructure.Local, false) as IdentifiableLocalCollection; 
			}
		}

		private IdentifiableFunctionResultCollection FunctionResults
		{
			get 
			{
				this.GuaranteeChildren(ChildStatus.All);
				return this.GetChildCollection(ObjectStructure.FunctionResult, false) as IdentifiableFunctionResultCollection; 
			}
		}
		internal FunctionResult FunctionResult																		
		{
			get 
			{ 
				IdentifiableFunctionResultCollection functionResults = this.FunctionResults;
				// Gives the first function result, or null when the block has none.
				return functionResults != null ? functionResults[0] : null; 
			}
		}

		/// <summary>
		/// Clears only fields and checks; groups, parameters, externals and locals keep their data.
		/// </summary>
		internal void ClearData()
		{
			if (this.HasChildren)
			{
				foreach (Field field in this.Fields)
				{
					field.ClearData();
				}

				foreach (Check check in this.Checks)
				{
					check.ClearData();
				}
			}
		}

		#region Event port

		/// <summary>
		/// Raised by NotifyChange with the change arguments, at most once per just-changed period.
		/// </summary>
		public event EventHandler<FieldChangedEventArgs> Changed;

		protected internal void NotifyChange()
		{
			// A bare change is reported as a child change.
			this.NotifyChange(new FieldChangedEventArgs(FieldChangedProperty.Child));
		}

		protected internal void NotifyChange(FieldChangedEventArgs e)
		{	// Indexer benutzen könnte mehr als ein triggern verursachen, also nochmal testen
			// Example: the first change sets both flags and raises the event; further changes are
			// ignored until ClearJustChanged. While reading XML nothing is set or raised.
			if (!IsJustChanged || !_isNotified)
			{
				if (!this._isReading)
				{
					this._isJustChanged = true;
					this._isNotified = true;

					if (this.Changed != null) this.Changed(this, e);
				}
			}
		}

		#endregion
	}
}
