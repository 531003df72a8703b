/*
 * Holds the runtime definition of one data model field: its kind, tag, generated flag, dictionary
 * ID, role texts, category texts and per-mode role texts. The three text collections follow the
 * field's ObjectScope and MetaEntity, both through the property setters and through Init. A field
 * built from an older model definition needs Init before AddTexts, because AddTexts reads the old
 * field that Init stores. Special-answer settings are created lazily from the field's setting
 * definitions and the owning entity's dictionary, while per-mode settings are built anew on each
 * call. FieldDefinitionView wraps a definition for one prepared datamodel view and picks that
 * view's mode-specific texts and special answers.
 */
using System;
using System.Xml;

using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using IModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IModeRoleTextsCollection;
using IRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleTextsCollection;
using ModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.ModeRoleTextsCollection;
using RoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsCollection;
using SpecialAnswerCollection = PritaNor.Blaise.Meta.Runtime.Types.SpecialAnswerCollection;
using RoleTextsOwner = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// This is an internal class and should not be used in api code.
	/// </summary>
	internal class FieldDefinition : TypedObjectScopeDefinition, IMultiModeFieldDefinition
	{
    /// <summary>
    /// Set to DataField by the constructor; ID, IsRelevant and the Data checksum all depend on it.
    /// </summary>
    protected FieldKind _fieldKind;
    /// <summary>
    /// Built on first read of SpecialAnswerSettings and then reused.
    /// </summary>
    protected SpecialAnswerCollection _specialAnswerSettings = null;
    protected RoleTextsCollection _roleTexts = null;
    protected CategoryTextsCollection _categoryTexts = null;

		/// <summary>
		/// Source definition kept by Init so that AddTexts can copy its texts later; while it is
		/// null, AddTexts does nothing.
		/// </summary>
		protected Model.IFieldDefinition _oldField = null;
    protected ModeRoleTextsCollection _modeRoleTexts;
    protected SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;

    protected string _tag;
    protected bool _isGenerated;
    /// <summary>
    /// Dictionary ID; -1 means it has not been looked up yet, and fields that are not data fields
    /// keep that value.
    /// </summary>
    protected int _id;
    /// <summary>
    /// Lock object used when the ID is first looked up.
    /// </summary>
    protected object _syncRoot;
    #region xml definition
    private const string xmlIsRequired = "IsRequired";
    /// <summary>
    /// The new modifier hides a base member with the same name; this class's attribute reading and
    /// writing use this constant.
    /// </summary>
    private new const string xmlFieldKind = "FieldKind";
    private const string xmlTag = "Tag";
    private const string xmlIsGenerated = "IsGenerated";
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    internal FieldDefinition()
      : base()
    {
      // Every new field starts as a data field with an empty tag and no ID; all three text
      // collections are created here so that the setters and XML methods can use them without null
      // checks.
      _fieldKind = FieldKind.DataField;
      _roleTexts = new RoleTextsCollection(RoleTextsOwner.Field);
      _categoryTexts = new CategoryTextsCollection();
      _modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Field);
      _tag = String.Empty;
		  _syncRoot = new object();
		  _id = -1;
    }

    /// <summary>
    /// The type of the object whose definition is provided by the IObjectDefinition instance.
    /// </summary>
    public override ObjectStructure ObjectStructure
    {
      get { return ObjectStructure.Field; }
    }

    /// <summary>
    /// Returns the ObjectScope that contains items.
    /// </summary>
    public override IObjectScope ObjectScope
    {
      get { return base.ObjectScope; }
      // Passes the new scope on to all three text collections so that they resolve items in the
      // same scope as the field.
      protected internal set
      {
        base.ObjectScope = value;
        _roleTexts.ObjectScope = value;
        _categoryTexts.ObjectScope = value;
        _modeRoleTexts.ObjectScope = value;
      }
    }

    /// <summary>
    /// Returns the datamodel that owns the item.
    /// </summary>
    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      // Passes the new entity on to all three text collections, in the same way the ObjectScope
      // setter passes on the scope.
      set
      {
        base.MetaEntity = value;
        _roleTexts.MetaEntity = value;
        _categoryTexts.MetaEntity = value;
        _modeRoleTexts.MetaEntity = value;
      }
    }

    #region IFieldDefinition Members

    /// <summary>
    /// Indicates if does not allow refusal answers
    /// </summary>
    public bool IsRequired
    {
      get
      {
        // When MetaEntity has no special-answer dictionary, the SpecialAnswerSettings getter
        // itself throws a MultiModeException named after SpecialAnswerSettings.
        if (SpecialAnswerSettings != null)
        {
          return _specialAnswerSettings.IsRequired;
        }
        else
        {
          throw new MultiModeException(xmlIsRequired, "Field");
        }
      }
    }

    /// <summary>
    /// Returns the kind of the field. Can be DataField, AuxiliaryField or SystemField.
    /// Only DataField are editable in the dialog.
    /// </summary>
    public FieldKind FieldKind
    {
      get { return _fieldKind; }
      internal set { _fieldKind = value; }
    }

    /// <summary>
    /// Returns the dictionary ID.
    /// </summary>
		public int ID
		{
			get
			{
        // Only data fields get an ID, looked up once from the scope's ObjectCollection and cached
        // in _id; any other kind returns the -1 set by the constructor.
        if ((this.FieldKind == FieldKind.DataField) &&
          (_id < 0))
        {
				  lock(_syncRoot)
				  {
						// Requires ObjectScope.Objects to be an ObjectCollection; otherwise the
						// cast throws InvalidCastException.
						_id = ((ObjectCollection)ObjectScope.Objects).GetFieldID(this);
				  }
        }

				return _id;
			}
		}
  
    /// <summary>
    /// Returns the functionality of this field.
    /// </summary>
    public ISpecialAnswerCollection SpecialAnswerSettings
    {
      get
      {
        // The dictionary comes from MetaEntity at first use, so this getter must not be read
        // before MetaEntity is set.
        if (_specialAnswerSettings == null)
        {
          if (MetaEntity is IHasSpecialAnswerDictionary)
          {
            _specialAnswerSettings = new SpecialAnswerCollection(
              SpecialAnswerSettingDefinitions,
              ((MetaEntity as IHasSpecialAnswerDictionary).SpecialAnswerDictionary));
          }
          else
          {
            throw new MultiModeException("SpecialAnswerSettings", "Field");
          }
        }
        return _specialAnswerSettings;
      }
    }

    /// <summary>
    /// Texts for enlighten particular role
    /// </summary>
    public IRoleTextsCollection RoleTexts
    {
      get { return _roleTexts; }
    }

    /// <summary>
    /// Texts for enlighten particular category in this combination of field and role
    /// </summary>
    public ICategoryTextsCollection CategoryTexts
    {
      get { return _categoryTexts; }
    }
    #endregion

    #region IFieldDefinition2 Members

    /// <summary>
    /// Returns the tag value.
    /// </summary>
    public string Tag
    {
      get { return _tag; }
      internal set { _tag = value; }
    }
    #endregion

    #region IFieldDefinition2 Members

    /// <summary>
    /// Returns true if it is generated by reference to another datamodel.
    /// </summary>
    public bool IsGenerated
    {
      get { return _isGenerated; }
      protected internal set { _isGenerated = value; }
    }
    #endregion

    /// <summary>
    /// Copies the kind, tag and generated flag from the old field, then passes the current
    /// MetaEntity and ObjectScope to the text collections; texts are not copied here but in
    /// AddTexts.
    /// </summary>
    internal void Init(Model.IFieldDefinition oldField)
    {
      _oldField = oldField;
      // Converts the old field's kind to this FieldKind by member name, so a name with no matching
      // member makes Enum.Parse throw.
      FieldKind = (FieldKind)Enum.Parse(typeof(FieldKind), (oldField.FieldKind.ToString()));
      _tag = oldField.Tag;
      _isGenerated = oldField.IsGenerated;

			_roleTexts.MetaEntity = MetaEntity;
			_roleTexts.ObjectScope = ObjectScope;
			_categoryTexts.MetaEntity = MetaEntity;
			_categoryTexts.ObjectScope = ObjectScope;
      _modeRoleTexts.MetaEntity = MetaEntity;
      _modeRoleTexts.ObjectScope = ObjectScope;
    }

    /// <summary>
    /// Call after Init; TypeName and MetaEntity must also be set, because category texts are
    /// resolved through them.
    /// </summary>
    internal void AddTexts()
    {
      if (_oldField != null)
      {
        IHasModeRoleTextsCollection hasModeRoleTextsCollection = _oldField as IHasModeRoleTextsCollection;
        // The mode texts count only when the old field supports them and has at least one entry.
        bool hasModeRoleTexts = hasModeRoleTextsCollection != null && hasModeRoleTextsCollection.ModeRoleTextsCollection.Count > 0;
        // When the old field has mode texts, plain role texts are not copied here; they are passed
        // to the mode collection together with the mode texts instead.
        if (!hasModeRoleTexts)
        {
          _roleTexts.Init(_oldField.RoleTextsCollection, false);
        }
        AddCategoryTexts(TypeName, _oldField.BlaiseType);
        if (hasModeRoleTexts)
        {
          _modeRoleTexts.Init(hasModeRoleTextsCollection.ModeRoleTextsCollection, _oldField.RoleTextsCollection);
        }
      }
    }

    /// <summary>
    /// Walks the field's type to its enumeration and fills category texts from the matching old
    /// enumeration's categories. Set and Array types recurse into their member types together with
    /// the old type's member types, so an array of sets of an enumeration goes Array, then Set,
    /// then Enumeration. Type names whose structure is not Datamodel, and any other type structure,
    /// add nothing.
    /// </summary>
    private void AddCategoryTexts(IBaseTypeName typeName, IBlaiseType oldType)
    {
      if(typeName.TypeNameStructure == TypeNameStructure.Datamodel)
      {
        Types.IEnumerationType enumerationType;
        switch(typeName.TypeStructure)
        {
          case TypeStructure.Enumeration:
            enumerationType = MetaEntity.GetType(typeName) as Types.IEnumerationType;
            IHasGetTextType hasGetTextType = enumerationType as IHasGetTextType;
            // The per-type text source is kept only when it contains the Composed text type;
            // otherwise it is set to null so that neither the test nor Init uses it.
            if (hasGetTextType != null && !hasGetTextType.ContainsTextType(EnumTextType.Composed))
            {
              hasGetTextType = null;
            }
            // Category texts are loaded only for composed enumerations, or for enumerations whose
            // per-type texts include Composed.
            if (enumerationType.TextType == EnumTextType.Composed || hasGetTextType != null)
            {
              Model.IEnumerationType typeTemplate = TypeUtils.Unfold(oldType) as Model.IEnumerationType;
              _categoryTexts.Init(typeTemplate.Categories, enumerationType.TextType, hasGetTextType);
            }
            break;
          case TypeStructure.Set:
            Types.ISetType setType = MetaEntity.GetType(typeName) as Types.ISetType;
            Model.ISetType setTypeTemplate = TypeUtils.Unfold(oldType) as Model.ISetType;
            AddCategoryTexts(setType.MemberType, setTypeTemplate.MemberType);
            break;
          case TypeStructure.Array:
            Types.IArrayType arrayType = MetaEntity.GetType(typeName) as Types.IArrayType;
            Model.IArrayType arrayTypeTemplate = TypeUtils.Unfold(oldType) as Model.IArrayType;
            AddCategoryTexts(arrayType.MemberType, arrayTypeTemplate.MemberType);
            break;
        }
      }
    }

    /// <summary>
    /// Finds the enumeration reached through Set and Array member types, without the Datamodel
    /// check that AddCategoryTexts makes; any other structure gives null.
    /// </summary>
    internal Types.IEnumerationType GetEnumerationType(IBaseTypeName typeName)
    {
      switch (typeName.TypeStructure)
      {
        case TypeStructure.Enumeration:
          return MetaEntity.GetType(typeName) as Types.IEnumerationType;
        case TypeStructure.Set:
          Types.ISetType setType = MetaEntity.GetType(typeName) as Types.ISetType;
          return GetEnumerationType(setType.MemberType);
        case TypeStructure.Array:
          Types.IArrayType arrayType = MetaEntity.GetType(typeName) as Types.IArrayType;
          return GetEnumerationType(arrayType.MemberType);
      }
      return null;
    }

    #region TypedObjectScopeDefinition Members

    #region xmlreader / xmlwriter
    /// <summary>
    /// Writes additional XML Attributes
    /// </summary>
    /// <param name="writer">XmlWriter.</param>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      // FieldKind is always written, by its enum name; Tag is written only when it is not empty,
      // and IsGenerated only when it is true, so the reader's defaults must match these omissions.
      base.WriteXmlAttributes(writer);
      // FieldKind
      writer.WriteAttributeString(xmlFieldKind, Enum.GetName(typeof(FieldKind), this.FieldKind));
      if (!String.IsNullOrEmpty(Tag))
      {
        writer.WriteAttributeString(xmlTag, Tag);
      }
      if (IsGenerated)
      {
        writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(IsGenerated));
      }
    }

    /// <summary>
    /// Reads Additional XML Attributes
    /// </summary>
    /// <param name="reader">XmlReader.</param>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // FieldKind
      this.FieldKind = (FieldKind)Enum.Parse(typeof(FieldKind), reader.GetAttribute(xmlFieldKind));
      // When the Tag attribute is missing, GetAttribute returns null, so Tag becomes null rather
      // than the empty string set by the constructor.
      Tag = reader.GetAttribute(xmlTag);
      String attributeValue = reader.GetAttribute(xmlIsGenerated);
      // A missing or empty IsGenerated attribute means false, which matches the writer omitting
      // the attribute for false.
      if (String.IsNullOrEmpty(attributeValue))
      {
        _isGenerated = false;
      }
      else
      {
        _isGenerated = XmlConvert.ToBoolean(attributeValue);
      }
    }

    /// <summary>
    /// Write Additional XmlElements.
    /// </summary>
    /// <param name="writer">XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Role texts, category texts and mode role texts are written in this order, and
      // ReadXmlElements reads them in the same order.
      base.WriteXmlElements(writer);
      _roleTexts.WriteXml(writer);
      _categoryTexts.WriteXml(writer);
      _modeRoleTexts.WriteXml(writer);
    }

    /// <summary>
    /// Reads Additional XmlElements.
    /// </summary>
    /// <param name="reader">XmlReader.</param>
    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _roleTexts.ReadXml(reader);
      _categoryTexts.ReadXml(reader);
      _modeRoleTexts.ReadXml(reader);
    }

    /// <summary>
    /// Each call returns a new FieldInformation for the given type level, owned by this field.
    /// </summary>
    public override TypedObjectInformation GetObjectInformation(int index)
    {
      return new FieldInformation(this, index);
    }



    #endregion

    #endregion

    #region IHasModeRoleTextsCollection members
    public IModeRoleTextsCollection ModeRoleTexts
    {
      get { return _modeRoleTexts; }
    }
    #endregion

    internal bool IsRelevant(ChecksumKind kind)
    {
      return IsRelevant(kind, FieldKind);
    }

    /// <summary>
    /// For Data checksums only data fields count; for every other checksum kind all fields count.
    /// For example, an auxiliary field gives false for Data and true for Rules.
    /// </summary>
    internal static bool IsRelevant(ChecksumKind kind, FieldKind fieldKind)
    {
      return kind != ChecksumKind.Data || fieldKind == FieldKind.DataField;
    }

    /// <summary>
    /// Adds to the checksum in a fixed order: base data, then special-answer settings, then, only
    /// for Rules, role texts followed by category texts. Mode role texts are not included.
    /// </summary>
    public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      if (IsRelevant(kind))
      {
        base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
        // Reading SpecialAnswerSettings here builds and caches the collection, and throws when
        // MetaEntity has no special-answer dictionary.
        if (SpecialAnswerSettings != null)
        {
          _specialAnswerSettings.UpdateChecksum(checksum);
        }

        if (kind == ChecksumKind.Rules)
        {
          _roleTexts.UpdateChecksum(checksum);
          _categoryTexts.UpdateChecksum(checksum);
        }
      }
    }

    #region IMultiModeFieldDefinition Members

    /// <summary>
    /// Built once from the ObjectScope and TypeName current at first access; later changes to
    /// either are not picked up.
    /// </summary>
    public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
    {
      get
      {
        if (_specialAnswerSettingDefinitions == null)
        {
          _specialAnswerSettingDefinitions = new SpecialAnswerSettingDefinitionCollection(ObjectScope, TypeName);
        }
        return _specialAnswerSettingDefinitions;
      }
    }

    /// <summary>
    /// For a multi-mode datamodel, builds a new settings collection from that mode's settings
    /// dictionary on every call without caching it; otherwise it falls back to the mode-independent
    /// IsRequired.
    /// </summary>
    public bool GetIsRequired(string mode)
    {
      if (MetaEntity is IMultiModePreparedDatamodel)
      {
        return (new SpecialAnswerCollection(SpecialAnswerSettingDefinitions,
          (MetaEntity as IMultiModePreparedDatamodel).SpecialAnswerDictionary.GetModeSettingsDictionary(mode))).IsRequired;
      }
      else
      {
        return IsRequired;
      }
    }

    /// <summary>
    /// Returns a new collection per call for multi-mode datamodels, and the cached mode-independent
    /// settings in every other case.
    /// </summary>
    public ISpecialAnswerCollection GetSpecialAnswerSettings(string mode)
    {
      if (MetaEntity is IMultiModePreparedDatamodel)
      {
        return new SpecialAnswerCollection(SpecialAnswerSettingDefinitions,
          (MetaEntity as IMultiModePreparedDatamodel).SpecialAnswerDictionary.GetModeSettingsDictionary(mode));
      }
      else
      {
        return SpecialAnswerSettings;
      }
    }

    #endregion
  }

  /// <summary>
  /// Shows a FieldDefinition through one prepared datamodel view: MetaEntity is the view rather
  /// than the definition's own entity, and role texts, category texts and special answers are
  /// resolved for the view's mode. Name, kind, tag, ID and type data are read from the wrapped
  /// definition.
  /// </summary>
  internal class FieldDefinitionView : IFieldDefinition2, IIdentifiableObject
  {
    private FieldDefinition _definition;
    private SpecialAnswerCollection _specialAnswerSettings;
    private CategoryTextsCollectionView _categoryTextsView;
    private PreparedDatamodelView _datamodelView;
    private IObjectScope _scope;

    internal FieldDefinitionView(FieldDefinition definition, PreparedDatamodelView datamodelView, IObjectScope scope)
    {
      _definition = definition;
      _datamodelView = datamodelView;
      _scope = scope;
    }

    #region IObjectDefinition Members

    public string Name
    {
      get { return _definition.Name; }
    }

    public ObjectStructure ObjectStructure
    {
      get { return _definition.ObjectStructure; }
    }

    public IBasePreparedMetaEntity MetaEntity
    {
      get { return _datamodelView; }
    }
    #endregion

    #region ITypedObjectDefinition Members

    public IBaseTypeName TypeName
    {
      get { return _definition.TypeName; }
    }

    public IBaseTypeName GetType(int index)
    {
      return _definition.GetType(index);
    }

    /// <summary>
    /// Item information exists only for array types; it starts at type index 0, and each
    /// FieldInformationView moves on to the next index.
    /// </summary>
    public ITypedObjectInformation GetItemInformation()
    {
      if (TypeName.TypeStructure == TypeStructure.Array)
      {
        return GetObjectInformation(0);
      }
      return null;
    }

    public ITypedObjectInformation GetObjectInformation(int index)
    {
      return new FieldInformationView(this, index);
    }

    #endregion

    #region IFieldDefinition2 Members

    /// <summary>
    /// Returns false instead of throwing when no settings exist, unlike FieldDefinition.IsRequired.
    /// </summary>
    public bool IsRequired
    {
      get { return SpecialAnswerSettings != null && _specialAnswerSettings.IsRequired; }
    }

    public FieldKind FieldKind
    {
      get { return _definition.FieldKind; }
    }

    /// <summary>
    /// Uses the view's own special-answer dictionary and caches the result for the life of this
    /// view.
    /// </summary>
    public ISpecialAnswerCollection SpecialAnswerSettings
    {
      get
      {
        if (_specialAnswerSettings == null)
        {
          _specialAnswerSettings = new SpecialAnswerCollection(SpecialAnswerSettingDefinitions,
            _datamodelView.SpecialAnswerDictionary);
        }
        return _specialAnswerSettings;
      }
    }

    /// <summary>
    /// Uses the role texts of the view's mode when the definition has an entry for that mode name,
    /// and falls back to the plain role texts when it does not.
    /// </summary>
    public IRoleTextsCollection RoleTexts
    {
      get
      {
        int index = _definition.ModeRoleTexts.IndexOf(_datamodelView.Mode.Name);
        if (index >= 0)
        {
          return _definition.ModeRoleTexts[index].RoleTexts;
        }
        return _definition.RoleTexts;
      }
    }

    /// <summary>
    /// Created once per view. When the field does not lead to a multi-mode enumeration, or that
    /// enumeration is composed neither in general nor for this mode, the view is given a null
    /// collection.
    /// </summary>
    public ICategoryTextsCollection CategoryTexts
    {
      get
      {
        if (_categoryTextsView == null)
        {
          CategoryTextsCollection categoryTexts = null;
          IMultiModeEnumerationType enumerationType = _definition.GetEnumerationType(TypeName) as IMultiModeEnumerationType;
          if (enumerationType != null)
          {
            if (enumerationType.TextType == EnumTextType.Composed || enumerationType.GetTextType(_datamodelView.Mode.Name) == EnumTextType.Composed)
            {
              categoryTexts = _definition.CategoryTexts as CategoryTextsCollection;
            }
          }
          _categoryTextsView = new CategoryTextsCollectionView(
            categoryTexts, _datamodelView, _scope);
        }
        return _categoryTextsView;
      }
    }

    public string Tag
    {
      get { return _definition.Tag; }
    }

    public bool IsGenerated
    {
      get { return _definition.IsGenerated; }
    }

    public int ID
    {
      get { return _definition.ID; }
    }
    #endregion

    #region IHasObjectScope Members

    public IObjectScope ObjectScope
    {
      get { return _scope; }
    }

    #endregion

    #region IIdentifiableObject Members

    /// <summary>
    /// The key is the field name, so it cannot be set separately.
    /// </summary>
    public string Key
    {
      get { return Name; }
    }

    public void SetKey(string value)
    {
      throw new NotSupportedException();
    }

    #endregion

    /// <summary>
    /// Follows the same relevance rule and order as FieldDefinition.UpdateChecksum, but begins with
    /// the field name and the type's checksum, and for Rules it uses the mode-selected role texts
    /// and the category-texts view.
    /// </summary>
    public void UpdateChecksum(Checksum checksum, ChecksumKind kind)
    {
      if (FieldDefinition.IsRelevant(kind, FieldKind))
      {
        checksum.Next(Name);
        BaseTypeName typeName = TypeName as BaseTypeName;
        // A type local to this view's entity adds its own checksum, passed false and the view; a
        // type from elsewhere is added through its type name.
        if (typeName.IsLocalTypeName(MetaEntity))
        {
          IUpdateChecksum type = MetaEntity.GetType(TypeName) as IUpdateChecksum;
          if (type != null)
          {
            type.UpdateChecksum(checksum, kind, false, _datamodelView);
          }
        }
        else
        {
          typeName.UpdateChecksum(checksum, kind, _datamodelView);
        }
        if (SpecialAnswerSettings != null)
        {
          _specialAnswerSettings.UpdateChecksum(checksum);
        }
        // The casts require RoleTexts to be a RoleTextsCollection and CategoryTexts to be the view
        // created above.
        if (kind == ChecksumKind.Rules)
        {
          (RoleTexts as RoleTextsCollection).UpdateChecksum(checksum);
          (CategoryTexts as CategoryTextsCollectionView).UpdateChecksum(checksum);
        }
      }
    }

    #region IMultiModeFieldDefinition Members

    public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
    {
      get { return _definition.SpecialAnswerSettingDefinitions; }
    }

    #endregion
  }
}
