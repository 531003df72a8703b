/*
 * Holds a scope's runtime object definitions, one sub-collection per ObjectStructure kind, and
 * builds them from model definitions while registering their types in the meta entity's local
 * types. Name lookups fall back from a scope to its nested groups and, for a group, to the group's
 * parameter scope. Special answer settings are either kept locally or referenced by a key into the
 * datamodel's dictionary, derived from the parent's key, so parents must be set up before
 * children. Checksums and numeric field and check IDs are built from name lists gathered across
 * nested groups. XML reading and writing persist the key or the local settings, then each
 * sub-collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.Runtime.Procedures;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using System.Diagnostics.CodeAnalysis;
using ForLoopStatement = PritaNor.Blaise.Meta.Runtime.Statements.ForLoopStatement;
using IAtomicNameExpression = PritaNor.Blaise.Meta.Model.IAtomicNameExpression;
using IProcedureDefinition = PritaNor.Blaise.Meta.Model.IProcedureDefinition;
using SpecialAnswerSettingCollection = PritaNor.Blaise.Meta.Runtime.Types.SpecialAnswerSettingCollection;
using ISpecialAnswerSetting = PritaNor.Blaise.Meta.Model.ISpecialAnswerSetting;
using ITypeDefinition = PritaNor.Blaise.Meta.Model.ITypeDefinition;
using ProcedureDefinition = PritaNor.Blaise.Meta.Runtime.Procedures.ProcedureDefinition;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime
{
  public class ObjectCollection : MetaEntityScopeItem,
    IObjectCollection
  {
    /// <summary>
    /// One sub-collection per kind; a kind is absent until a collection for it is added or
    /// GetCollection(kind, true) creates one.
    /// </summary>
    private Dictionary<ObjectStructure, IdentifiableObjectCollection> _collection;
    /// <summary>
    /// Null when constructed with createGeneratedParameters false; GetGeneratedParameter then
    /// throws and GeneratedParameterExists returns false.
    /// </summary>
    private GeneratedParameterCollection _generatedParameters;
    /// <summary>
    /// Local settings, stored only outside a datamodel or when read from XML; inside a datamodel
    /// the settings are reached through _settingsKey instead.
    /// </summary>
    private SpecialAnswerSettingCollection _specialAnswerSettings;
    /// <summary>
    /// Guards the one-time building of _checkNames and _dataFieldNames.
    /// </summary>
    private object _lockObject;
    /// <summary>
    /// Built on first use and never rebuilt; a check's ID is its index in this list.
    /// </summary>
    private List<string> _checkNames;
    /// <summary>
    /// Built on first use and never rebuilt; a field's ID is its index in this list.
    /// </summary>
    private List<string> _dataFieldNames;

    /// <summary>
    /// Null means the settings are held locally; any non-null value, including the empty string
    /// from SetNoSpecialAnswerSettings, makes SpecialAnswerSettings look the key up in the meta
    /// entity's dictionary.
    /// </summary>
    private string _settingsKey;
    
    private const string xmlSettingsKey = "SettingsKey";
    
    public ObjectCollection(bool createGeneratedParameters = true)
      : base()
    {
      _lockObject = new object();
      _collection = new Dictionary<ObjectStructure, IdentifiableObjectCollection>();
      if (createGeneratedParameters) 
      {
        _generatedParameters = new GeneratedParameterCollection(this);
      }
    }

    internal GeneratedParameter GetGeneratedParameter(ConvertedExpression expression)
    {
      if (_generatedParameters != null)
        return _generatedParameters.GetParameter(expression);

      throw new NotImplementedException("Group cannot generate parameter");
    }

    internal bool GeneratedParameterExists(ConvertedExpression expression)
    {
      return _generatedParameters != null && 
             _generatedParameters.ParameterExists(expression);
    }

    internal GeneratedParameterCollection GeneratedParameters
    {
      get { return _generatedParameters; }
    }

    /// <summary>
    /// Setting pushes the entity to every existing sub-collection; collections added later receive
    /// it in Add(IdentifiableObjectCollection).
    /// </summary>
    public override BasePreparedMetaEntity MetaEntity
    {
      get 
      {
        return base.MetaEntity; 
      }
      set
      {
        base.MetaEntity = value;
        foreach (IdentifiableObjectCollection collection in _collection.Values)
        {
          collection.MetaEntity = value;
        }
      }
    }

    /// <summary>
    /// Only the check collection is updated here; field, group and external collections keep the
    /// scope they were given when added.
    /// </summary>
    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        if (_collection.ContainsKey(ObjectStructure.Check))
        {
          (_collection[ObjectStructure.Check] as IdentifiableCheckDefinitionCollection).
            ObjectScope = value;
        }
      }
    }

    public IObjectDefinition GetObject(ObjectStructure kind, string name)
    {
      return GetObject(kind, name, null);
    }

    /// <summary>
    /// Searches this scope's collection of the kind, then every nested group except callingGroup,
    /// passing that group as caller so the recursive search never climbs back up. Parameters are
    /// not searched in groups. Example: a field looked up from group G1 under block B checks G1 and
    /// its subgroups, then B's fields and B's other groups.
    /// </summary>
    internal IObjectDefinition GetObject(ObjectStructure kind, string name, GroupDefinition callingGroup)
    {
      IObjectDefinition result = null;
      if (_collection.ContainsKey(kind))
      {
        IdentifiableObjectCollection objects = _collection[kind]; 
        if (objects != null)
        {
          result = objects[name];
        }
      }

      // if not found, look in GROUPs
      if ((result == null) &&
          (kind != ObjectStructure.Parameter) &&
          (_collection.ContainsKey(ObjectStructure.Group)))
      {
        foreach (GroupDefinition group in (SerializableObjectCollection<ObjectDefinition, IObjectDefinition>)_collection[ObjectStructure.Group])
        {
          if (callingGroup == null || group != callingGroup)
          {
            result = ((ObjectCollection)group.Objects).GetObject(kind, name, group);
          }
          if (result != null)
          {
            return result;
          }
        }
      }
      // Only the top-level call (callingGroup null) of a group's collection climbs to the group's
      // parameter scope, passing itself as caller so that scope skips it.
      if ((result == null) && (callingGroup == null) && ObjectScope is GroupDefinition)
      { 
        result = ((ObjectCollection)((GroupDefinition)ObjectScope).ParameterScope.Objects).GetObject(kind, name, (GroupDefinition)ObjectScope);
      }
      return result;
    }

    public IIdentifiableObjectCollection GetCollection(ObjectStructure kind)
    {
      return GetCollection(kind, false);
    }

    /// <summary>
    /// Hook for subclasses to supply specialised collections; used both by GetCollection and by XML
    /// reading.
    /// </summary>
    protected virtual IdentifiableObjectCollection CreateCollection(ObjectStructure kind)
    {
      return CreateMe(kind);
    }

    /// <summary>
    /// A created collection goes through Add, so it gets the meta entity and scope before being
    /// returned.
    /// </summary>
    internal IIdentifiableObjectCollection GetCollection(ObjectStructure kind, bool allowCreate)
    {
      IdentifiableObjectCollection result = null;
      if (_collection.ContainsKey(kind))
        {
          result = _collection[kind];
        }
        else if (allowCreate)
        {
          result = CreateCollection(kind);
          this.Add(result);
        }
      return result;
    }

    /// <summary>
    /// Propagates the meta entity and scope before storing; for externals each already contained
    /// definition gets the scope, so the collection must be filled first. Dictionary.Add throws if
    /// the kind is already present.
    /// </summary>
    protected virtual void Add(IdentifiableObjectCollection objects)
    {
      objects.MetaEntity = MetaEntity;
      switch (objects.ObjectStructure)
      {
        case ObjectStructure.Field:
          (objects as IdentifiableFieldDefinitionCollection).ObjectScope = ObjectScope;
          break;
        case ObjectStructure.Check:
          (objects as IdentifiableCheckDefinitionCollection).ObjectScope = ObjectScope;
          break;
        case ObjectStructure.External:
          foreach (IObjectDefinition def in (SerializableObjectCollection<ObjectDefinition, IObjectDefinition>)objects)
          {
            ((ExternalDefinition) def).ObjectScope = ObjectScope;
          }
          break;
        case ObjectStructure.Group:
          (objects as IdentifiableGroupDefinitionCollection).ObjectScope = ObjectScope;
          break;
      }
      _collection.Add(objects.ObjectStructure, objects);
    }

    /// <summary>
    /// Creates the collection for the definition's kind on demand.
    /// </summary>
    protected void Add(ObjectDefinition definition)
    {
      if (definition == null) 
      {
        throw new ArgumentNullException("definition");
      }
      ((SerializableObjectCollection<ObjectDefinition, IObjectDefinition>)(GetCollection(definition.ObjectStructure, true) as  IdentifiableObjectCollection)).Add((IObjectDefinition)definition);
    }

    /// <summary>
    /// Each definition is routed by its DefinitionStructure through Add(IMetaDefinition).
    /// </summary>
    public virtual void Add(IMetaDefinitionCollection definitions)
    {
      foreach (IMetaDefinition def in definitions) 
      {
        Add(def);
      }
    }

    internal void SetNoSpecialAnswerSettings()
    {
      if (IsInsideDatamodel)
      {
        _settingsKey = String.Empty;
      }
    }

    /// <summary>
    /// With a named set, the key is the set name for a datamodel, or for a definition the
    /// provider's combination of that name with the parent's key. Without a name, the model
    /// settings initialise a settings collection, and inside a datamodel the key is derived from
    /// those settings, combined with the parent's key for definitions. The parent's
    /// SpecialAnswerSetName must therefore already be set.
    /// </summary>
    internal void SetSpecialAnswerSettings(IMetaNameScope nameScope)
    {
      Model.ISpecialAnswerSettingCollection settings = nameScope.SpecialAnswerSettings; 
      string setName = (settings as IHasSpecialAnswerSetName) == null ? null : (settings as IHasSpecialAnswerSetName).SpecialAnswerSetName;
      if (!String.IsNullOrEmpty(setName))
      {
        if (nameScope is IDataModel)
        {
          _settingsKey = setName;
        }
        else if (nameScope is IMetaDefinition)
        {
          IObjectScope parent = GetParent(nameScope as IMetaDefinition);
          if (parent != null)
          {
            ObjectCollection parentObjects = parent.Objects as ObjectCollection;
            BasePreparedDatamodel metaEntity = MetaEntity as BasePreparedDatamodel;
            _settingsKey = metaEntity.SpecialAnswerSettingProvider.GetCombinedKey(setName, parentObjects.SpecialAnswerSetName);
          }
        }
      }
      else
      {
        // Outside a datamodel this collection is stored as the local settings; inside it is only a
        // temporary used to compute the key.
        SpecialAnswerSettingCollection specialAnswerSettings = GetSpecialAnswerSettings();
        specialAnswerSettings.Init(settings);
        if (IsInsideDatamodel)
        {
          BasePreparedDatamodel metaEntity = MetaEntity as BasePreparedDatamodel;
          if (nameScope is IDataModel)
          {
            _settingsKey = metaEntity.SpecialAnswerSettingProvider.GetKey(specialAnswerSettings);
          }
          else if (nameScope is IMetaDefinition)
          {
            IObjectScope parent = GetParent(nameScope as IMetaDefinition);
            if (parent != null)
            {
              ObjectCollection parentObjects = parent.Objects as ObjectCollection;
              _settingsKey = metaEntity.SpecialAnswerSettingProvider.GetCombinedKey((Types.ISpecialAnswerSettingCollection)specialAnswerSettings, parentObjects.SpecialAnswerSetName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Maps a definition's owner to its runtime scope: the datamodel itself, a block type found by
    /// hierarchical name, or a group found by name in the scope of its first non-group owner.
    /// Returns null for other owners or when no scope is found.
    /// </summary>
    private IObjectScope GetParent(IMetaDefinition def)
    {
      if (def.DefinitionOwner is IDataModel)
      {
        return MetaEntity as BasePreparedDatamodel;
      }
      if (def.DefinitionOwner != null)
      {
        if (def.DefinitionOwner is IBlockDefinition)
        {
          IBlockDefinition block = def.DefinitionOwner as IBlockDefinition;
          return MetaEntity.LocalTypes.GetCollection(TypeStructure.BlockName)[block.HierarchicalName].BaseType as IBlockType;
        }
        else if (def.DefinitionOwner is Model.IGroupDefinition)
        {
          Model.IGroupDefinition groupDef = def.DefinitionOwner as Model.IGroupDefinition;
          IObjectScope scope = null;
          BasePreparedDatamodel dm = MetaEntity as BasePreparedDatamodel;
          IBaseNameScope firstOwner = GetNonGroupOwner(groupDef);
          if (firstOwner is IDataModel)
          {
            scope = dm;
          }
          else if (firstOwner is IBlockDefinition)
          {
            IBlockDefinition block = firstOwner as IBlockDefinition;
            scope = MetaEntity.LocalTypes.GetCollection(TypeStructure.BlockName)[block.HierarchicalName].BaseType as IBlockType;
          }
          if (scope != null)
          {
            // GetObject also searches nested groups, so a group inside other groups is still found
            // from the outer scope.
            return scope.Objects.GetObject(ObjectStructure.Group, groupDef.Name) as IGroupDefinition;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Walks up through enclosing groups; for G2 inside G1 inside block B the result is B.
    /// </summary>
    private IBaseNameScope GetNonGroupOwner(Model.IGroupDefinition groupDef)
    {
      IBaseNameScope owner = groupDef.DefinitionOwner;
      Model.IGroupDefinition newOwner = owner as Model.IGroupDefinition;
      if (newOwner != null)
      {
        return GetNonGroupOwner(newOwner);
      }
      return owner;
    }
    
    /// <summary>
    /// Only groups need statement setup here; each group handles its own nested content.
    /// </summary>
    internal void InitStatements()
    {
      IIdentifiableObjectCollection groups = GetCollection(ObjectStructure.Group);
      
      if (groups != null)
      {
        foreach (GroupDefinition groupDef in groups)
        {
          groupDef.InitStatements();
        }
      }
    }

    internal LocalTypeCollection GetTypes()
    {
      return MetaEntity.LocalTypes as LocalTypeCollection;
    }

    /// <summary>
    /// Types, blocks and block-type procedures go to the local types rather than into this
    /// collection, and other procedures are ignored. Null definitions and unhandled structures are
    /// skipped silently.
    /// </summary>
    protected void Add(IMetaDefinition definition) 
    { 
      if (definition != null)
      {
        switch (definition.DefinitionStructure)
        {
          case DefinitionStructure.Type:
            GetTypes().Add(definition as ITypeDefinition);
            break;
          case DefinitionStructure.Block:
            GetTypes().Add(definition as IBlockDefinition);
            break;
          case DefinitionStructure.Field:
            // The field is added before Init runs on it.
            FieldDefinition field = new FieldDefinition();
            Add(definition as Model.IFieldDefinition, field);
            field.Init(definition as Model.IFieldDefinition);
            break;
          case DefinitionStructure.Local:
            LocalDefinition local = new LocalDefinition();
            Model.ILocalDefinition localDef = definition as Model.ILocalDefinition;
            local.IsGenerated = localDef.IsGenerated;
            Add(localDef, local);
            break;
          case DefinitionStructure.Parameter:
            ParameterDefinition parameter = new ParameterDefinition();
            Add(definition as ITypedMetaDefinition, parameter);
            parameter.Init(definition as Model.IParameterDefinition);
            break;
          case DefinitionStructure.Check:
            Model.ICheckDefinition checkDef = definition as Model.ICheckDefinition; 
            CheckDefinition check = new CheckDefinition() 
            { 
              Name = definition.Name,
            };
            // The check's type is registered under its composed name, e.g. "B.CHK" inside block B.
            check.TypeName = GetTypes().AddNonNameType(checkDef.BlaiseType, ComposedName(definition.Name));
            Add(check);
            check.Init(definition as Model.ICheckDefinition, ComposedName(definition.Name));
            break;
          case DefinitionStructure.External:
            Model.IExternalDefinition externalDef = definition as Model.IExternalDefinition;
            ExternalDefinition external = new ExternalDefinition();
            external.Init(externalDef);
            Add(external);
            break;
          case DefinitionStructure.Procedure:
            IProcedureDefinition procDef = definition as IProcedureDefinition;
            if (ProcedureDefinition.IsBlockType(procDef))
            {
              GetTypes().Add(procDef);
            }
            break;
          case DefinitionStructure.Group:
            Model.IGroupDefinition groupDef = definition as Model.IGroupDefinition;
            GroupDefinition group = new GroupDefinition() 
            { 
              Name = groupDef.Name, 
            };
            // The group is registered before InitObjects builds its contents, so name lookups such
            // as GetParent can already find it.
            Add(group);
            group.InitObjects(groupDef);
            break;
        }
      }
    }

    /// <summary>
    /// The result variable is always named "Result" and its type is registered under the
    /// procedure's hierarchical name.
    /// </summary>
    internal FunctionResultDefinition AddFunctionResultDefinition(IProcedureDefinition procedure)
    {
      FunctionResultDefinition result = new FunctionResultDefinition();
      result.TypeName = GetTypes().AddNonNameType(procedure.BlaiseType,  procedure.HierarchicalName);
      result.Name = "Result";
      Add(result);
      return result;
    }

    /// <summary>
    /// Creates an auxiliary field typed as the procedure's block type; inside a FOR loop it becomes
    /// an array indexed by the loop variable's type from the loop's minimum lower bound to its
    /// maximum upper bound.
    /// </summary>
    internal FieldDefinition AddProcedureField(string fieldName, IAtomicNameExpression procedureName, ForLoopStatement forloop)
    {
      FieldDefinition field = new FieldDefinition()
      {
        Name = fieldName,
        FieldKind = FieldKind.AuxField,
      };

      field.TypeName = new DatamodelTypeName(TypeStructure.BlockName)
      {
        Name = (procedureName.Definition as IProcedureDefinition).HierarchicalName
      };

      if (forloop != null)
      {
        field.TypeName = GetTypes().AddArrayType(forloop.IndexVariable.TypeName, field.TypeName, forloop.GetLowerBoundMinimum(), forloop.GetUpperBoundMaximum());
      }

      Add(field);

      return field;
    }

    /// <summary>
    /// Requires ObjectScope to be set.
    /// </summary>
    internal string ParentName 
    { 
      get
      {
        return ObjectScope.HierarchicalName;  
      }
    }
    /// <summary>
    /// Parent "B.G" and child "X" give "B.G.X"; an empty parent gives "X".
    /// </summary>
    protected string ComposedName(string childName)
    {
      if (String.IsNullOrEmpty(ParentName))
        return childName;
      else
        return ParentName +"." +childName;
    }

    /// <summary>
    /// Unlike ComposedName, a field at an unnamed top level gets the prefix "TYPE.", so "X" becomes
    /// "TYPE.X"; under parent "B" it is "B.X".
    /// </summary>
    protected string UniqueFieldTypeName(string fieldName)
    {
      if (String.IsNullOrEmpty(ParentName))
        return "TYPE." + fieldName;
      else
        return ParentName + "." + fieldName;
    }
    
    /// <summary>
    /// The field's special answer settings and set name are passed to the type registration, so the
    /// field type carries them.
    /// </summary>
    internal void Add(Model.IFieldDefinition definition, FieldDefinition result)
    {
      Model.ISpecialAnswerSettingCollection settings = definition.SpecialAnswerSettings;
      string specialAnswerSetName = (settings as IHasSpecialAnswerSetName) == null ? null : (settings as IHasSpecialAnswerSetName).SpecialAnswerSetName;
      result.TypeName = GetTypes().AddNonNameType(definition.BlaiseType, UniqueFieldTypeName(definition.Name), true, new List<ISpecialAnswerSetting>(settings), specialAnswerSetName);
      result.Name = definition.Name;
      Add(result);
    }

    internal void Add(ITypedMetaDefinition definition, TypedObjectDefinition result)
    {
      result.TypeName = GetTypes().AddNonNameType(definition.BlaiseType, ComposedName(definition.Name));
      result.Name = definition.Name;
      Add(result);
    }
 
    #region Xml
    
    protected override string XmlStartElementName
    {
      get
      {
        return "ObjectCollection";
      }
    }

    /// <summary>
    /// Inside a datamodel only the key is written; outside, WriteXmlElements writes the local
    /// settings instead.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      if (IsInsideDatamodel)
      {
        writer.WriteAttributeString(xmlSettingsKey, _settingsKey);
      }
    }

    /// <summary>
    /// A missing attribute yields null, which makes ReadXmlElements read local settings.
    /// </summary>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      _settingsKey = reader.GetAttribute(xmlSettingsKey);
    }

    /// <summary>
    /// Settings are written before the collections, matching the order ReadXmlElements expects.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      if (!IsInsideDatamodel)
      {
        GetSpecialAnswerSettings().WriteXml(writer);
      }
      foreach (IdentifiableObjectCollection collection in _collection.Values)
      {
        collection.WriteXml(writer);
      }
    }

    /// <summary>
    /// Field, check and group kinds get specialised collection types; other kinds use the generic
    /// collection tagged with its kind.
    /// </summary>
    internal IdentifiableObjectCollection CreateMe(ObjectStructure structure)
    {
      switch (structure)
      {
        case ObjectStructure.Field:
          return new IdentifiableFieldDefinitionCollection();
        case ObjectStructure.Check:
          return new IdentifiableCheckDefinitionCollection();
        case ObjectStructure.Group:
          return new IdentifiableGroupDefinitionCollection();
        case ObjectStructure.File:
          return CreateCollection(ObjectStructure.File);
      }

      return new IdentifiableObjectCollection(structure);
    }

    /// <summary>
    /// Peeks at the next element; anything other than a collection element returns null, ending the
    /// read loop.
    /// </summary>
    internal IdentifiableObjectCollection GetIdentifiableObjectCollectionAhead(XmlReader reader)
    {
      if (reader.IsStartElement("IdentifiableObjectCollection"))
      {
        return CreateCollection(XmlUtil.ReadObjectStructure(reader));
      }
      return null;
    }

    /// <summary>
    /// Replaces all current sub-collections. Each collection is read before Add so that Add's scope
    /// propagation reaches the loaded definitions.
    /// </summary>
    protected override void ReadXmlElements(XmlReader reader)
    {
      if (_settingsKey == null)
      {
        GetSpecialAnswerSettings(true).ReadXml(reader);
      }
      _collection.Clear();
      IdentifiableObjectCollection collection;
      do
      {
        collection = GetIdentifiableObjectCollectionAhead(reader);
        if (collection != null)
        {
          collection.ReadXml(reader);
          Add(collection);
        }
      }
      while (collection != null);
    }

    #endregion
    #region IEnumerable<ObjectStructure> Members

    /// <summary>
    /// Enumerates the kinds present, in dictionary order.
    /// </summary>
    public IEnumerator<ObjectStructure> GetEnumerator()
    {
      return _collection.Keys.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
    
    public bool Contains(ObjectStructure kind)
    {
      return _collection.ContainsKey(kind);
    }

    /// <summary>
    /// For data checksums the scope counts only if its check or field collection does; every other
    /// checksum kind always counts.
    /// </summary>
    internal bool IsRelevant(ChecksumKind kind)
    {
      switch (kind)
      {
        case ChecksumKind.Data:
          bool result = false;
          if (Contains(ObjectStructure.Check))
          {
            result = ((GetCollection(ObjectStructure.Check, false)) as IdentifiableObjectCollection).IsRelevant(kind);
          }
          if (!result && Contains(ObjectStructure.Field))
          {
            result = ((GetCollection(ObjectStructure.Field, false)) as IdentifiableObjectCollection).IsRelevant(kind);
          }
          return result;
      }
      return true;
    }

    /// <summary>
    /// Data checksums cover check names, then data field names, each gathered across nested groups.
    /// Rules checksums cover every ObjectStructure value in enum order, then the special answer
    /// settings, taken from the dictionary when a key and dictionary exist and otherwise from
    /// SpecialAnswerSettings, which can throw.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      switch (kind)
      {
        case ChecksumKind.Data:
          List<string> checkNames = new List<string>(); 
          AddCheckKeys(checkNames);
          UpdateDataChecksum(checksum, ObjectStructure.Check, checkNames, hasSpecialAnswers);
          
          List<string> dataFieldNames = new List<string>(); 
          AddDataFieldKeys(dataFieldNames);
          UpdateDataChecksum(checksum, ObjectStructure.Field, dataFieldNames, hasSpecialAnswers);
          break;
        case ChecksumKind.Rules:
          foreach (ObjectStructure structure in Enum.GetValues(typeof(ObjectStructure)))
          {
            List<string> keys = new List<string>();
            AddKeys(structure, keys);
            UpdateRulesChecksum(checksum, structure, keys, hasSpecialAnswers);
          }

          SpecialAnswerSettingCollection specialAnswerSettings = null;
          if (hasSpecialAnswers != null && _settingsKey != null)
          {
            specialAnswerSettings = hasSpecialAnswers.SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
          }
          else
          {
            specialAnswerSettings = SpecialAnswerSettings as SpecialAnswerSettingCollection;
          }
          if (specialAnswerSettings != null)
          {
            specialAnswerSettings.UpdateChecksum(checksum, kind);
          }
          break;
      }
    }

    /// <summary>
    /// Collects this scope's relevant field names, then those of each nested group, into one shared
    /// list.
    /// </summary>
    internal void AddDataFieldKeys(List<string> dataFieldNames)
    {
      if (Contains(ObjectStructure.Field))
      {
        (GetCollection(ObjectStructure.Field, false) as IdentifiableFieldDefinitionCollection).AddRelevantKeys(dataFieldNames);
      }
      if (Contains(ObjectStructure.Group))
      {
        foreach (GroupDefinition child in GetCollection(ObjectStructure.Group, false))
        {
          (child.Objects as ObjectCollection).AddDataFieldKeys(dataFieldNames);
        }
      }
    }

    /// <summary>
    /// Collects this scope's relevant check names, then those of each nested group, into one shared
    /// list.
    /// </summary>
    internal void AddCheckKeys(List<string> checkNames)
    {
      if (Contains(ObjectStructure.Check))
      {
        (GetCollection(ObjectStructure.Check, false) as IdentifiableCheckDefinitionCollection).AddRelevantKeys(checkNames);
      }
      if (Contains(ObjectStructure.Group))
      {
        foreach (GroupDefinition child in GetCollection(ObjectStructure.Group, false))
        {
          (child.Objects as ObjectCollection).AddCheckKeys(checkNames);
        }
      }
    }

    /// <summary>
    /// Keeps keys sorted and unique ignoring case. Example: with ["a","c"], "B" gives BinarySearch
    /// -2, so it is inserted at ~(-2) = 1, yielding ["a","B","c"]; "A" is then found at 0 and
    /// skipped.
    /// </summary>
    internal void AddKeys(ObjectStructure objectStructure, List<string> keys)
    {
      if (Contains(objectStructure))
      {
        foreach (IObjectDefinition definition in GetCollection(objectStructure))
        {
          int index = keys.BinarySearch(definition.Name, StringComparer.OrdinalIgnoreCase);
          if (index < 0) 
          {
            keys.Insert(~index, definition.Name);
          }
        }
      }
      if (Contains(ObjectStructure.Group))
      {
        foreach (GroupDefinition child in GetCollection(ObjectStructure.Group, false))
        {
          (child.Objects as ObjectCollection).AddKeys(objectStructure, keys);
        }
      }
    }

    /// <summary>
    /// Writes the kind's number, then each named definition's data checksum; an empty list adds
    /// nothing, and names that do not resolve to typed definitions are skipped. Names from nested
    /// groups resolve through GetObject's group fallback.
    /// </summary>
    private void UpdateDataChecksum(Checksum checksum, ObjectStructure os, List<string> keyNames, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      if (keyNames.Count > 0)
      {
        checksum.Next((uint)os);
        foreach (string key in keyNames)
        {
          TypedObjectDefinition definition = GetObject(os, key) as TypedObjectDefinition;
          if (definition != null)
          {
            definition.UpdateChecksum(checksum, ChecksumKind.Data, hasSpecialAnswers);
          }
        }
      }
    }
    /// <summary>
    /// Same pattern as UpdateDataChecksum for rules, accepting any ObjectDefinition.
    /// </summary>
    private void UpdateRulesChecksum(Checksum checksum, ObjectStructure os, List<string> keyNames, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      if (keyNames.Count > 0)
      {
        checksum.Next((uint)os);
        foreach (string key in keyNames)
        {
          ObjectDefinition definition = GetObject(os, key) as ObjectDefinition;
          if (definition != null)
          {
            definition.UpdateChecksum(checksum, ChecksumKind.Rules, hasSpecialAnswers);
          }
        }
      }
    }

    private bool IsInsideDatamodel
    {
      get
      {
        return MetaEntity != null && MetaEntity.EntityStructure == EntityStructure.Datamodel;
      }
    }

    /// <summary>
    /// Returns the stored collection or a new one; the new one is kept only outside a datamodel or
    /// when setMember is true, as during XML reading.
    /// </summary>
    private SpecialAnswerSettingCollection GetSpecialAnswerSettings(bool setMember = false)
    {
      SpecialAnswerSettingCollection result = _specialAnswerSettings;
      if (result == null)
      {
        result = new SpecialAnswerSettingCollection();
        if (!IsInsideDatamodel || setMember) 
        {
          _specialAnswerSettings = result;
        }
      }
      return result;
    }

    public string SpecialAnswerSetName
    {
      get
      {
        return _settingsKey;
      }
    }

    /// <summary>
    /// Prefers the dictionary entry for _settingsKey; otherwise returns the local settings, or
    /// throws when none exist.
    /// </summary>
    public Types.ISpecialAnswerSettingCollection SpecialAnswerSettings
    {
      get
      {
        IHasSpecialAnswerDictionary hasSpecialAnswerDictionary = MetaEntity as IHasSpecialAnswerDictionary;
        if (hasSpecialAnswerDictionary != null && _settingsKey != null)
        {
          return hasSpecialAnswerDictionary.SpecialAnswerDictionary.GetSettings(_settingsKey);
        }

        if (_specialAnswerSettings == null)
        {
          if (MetaEntity is IMultiModePreparedDatamodel)
          {
            // Cannot find the correct special answer settings below
            // datamodel level.
            throw new MultiModeException("SpecialAnswerSettings", "ObjectCollection");
          }

          string sObjectScopeInfo = String.Empty;
          if (ObjectScope != null)
          {
            sObjectScopeInfo = String.Format(" in {0} {1}",
              ObjectScope.Kind, ObjectScope.HierarchicalName);
          }

          throw new ArgumentException(
            "Unexpected undefined SpecialAnswerSettings" + sObjectScopeInfo
          );
        }
        return _specialAnswerSettings;
      }
    }
 
    /// <summary>
    /// A group delegates to its parameter scope, so group fields share the enclosing block's or
    /// datamodel's numbering. An ID past the list's end, or any other scope kind, gives null.
    /// </summary>
    public string GetFieldName(int id)
    {
      if (id < 0)
      {
        throw new ArgumentOutOfRangeException("ID should be non negative ");
      }
      switch (ObjectScope.Kind) 
      {
        case ObjectScopeKind.Group:
          return ((GroupDefinition)ObjectScope).ParameterScope.Objects.GetFieldName(id);
        case ObjectScopeKind.Datamodel:
        case ObjectScopeKind.Block:
          GuaranteeFieldNames();
          if (id < _dataFieldNames.Count)
          {
            return _dataFieldNames[id];
          }
          break;
      }

      return null;
    }

    /// <summary>
    /// Double-checked locking; the list is filled completely before being assigned, so other
    /// threads never see a partial list.
    /// </summary>
    private void GuaranteeFieldNames()
    {
      if (_dataFieldNames == null)
      {
        lock (_lockObject)
        {
          if (_dataFieldNames == null)
          {
            List<string> result = new List<string>();
            AddDataFieldKeys(result);
            _dataFieldNames = result;
          }
        }
      }
    }

    /// <summary>
    /// Returns the field's index from BinarySearch, or a negative value when not found; this holds
    /// only if AddRelevantKeys leaves the list ordered case-insensitively.
    /// </summary>
    internal int GetFieldID(FieldDefinition field)
    {
      switch (ObjectScope.Kind) 
      {
        case ObjectScopeKind.Group:
          return ((ObjectCollection)((GroupDefinition)ObjectScope).ParameterScope.Objects).GetFieldID(field);
        case ObjectScopeKind.Datamodel:
        case ObjectScopeKind.Block:
          GuaranteeFieldNames();
          return _dataFieldNames.BinarySearch(field.Name, StringComparer.OrdinalIgnoreCase);
      }

      return -1;
    }
    
    /// <summary>
    /// Mirrors GetFieldName, using the check names gathered across nested groups.
    /// </summary>
    public string GetCheckName(int id)
    {
      if (id < 0)
      {
        throw new ArgumentOutOfRangeException("ID should be non negative ");
      }
      switch (ObjectScope.Kind) 
      {
        case ObjectScopeKind.Group:
          return ((GroupDefinition)ObjectScope).ParameterScope.Objects.GetCheckName(id);
        case ObjectScopeKind.Datamodel:
        case ObjectScopeKind.Block:
          GuaranteeCheckNames();
          if (id < _checkNames.Count)
          {
            return _checkNames[id];
          }
          break;
      }

      return null;
    }

    /// <summary>
    /// Mirrors GetFieldID; a missing check gives a negative value, other scope kinds -1.
    /// </summary>
    internal int GetCheckID(CheckDefinition check)
    {
      switch (ObjectScope.Kind) 
      {
        case ObjectScopeKind.Group:
          return ((ObjectCollection)((GroupDefinition)ObjectScope).ParameterScope.Objects).GetCheckID(check);
        case ObjectScopeKind.Datamodel:
        case ObjectScopeKind.Block:
          GuaranteeCheckNames();
          return _checkNames.BinarySearch(check.Name, StringComparer.OrdinalIgnoreCase);
      }

      return -1;
    }

    /// <summary>
    /// Same double-checked locking as GuaranteeFieldNames.
    /// </summary>
    private void GuaranteeCheckNames()
    {
      if (_checkNames == null)
      {
        lock (_lockObject)
        {
          if (_checkNames == null)
          {
            List<string> result = new List<string>();
            AddCheckKeys(result);
            _checkNames = result;
          }
        }
      }
    }

    /// <summary>
    /// Exposes the live dictionary; entries added through it skip the meta entity and scope setup
    /// done by Add.
    /// </summary>
    protected Dictionary<ObjectStructure, IdentifiableObjectCollection> Collection
    {
      get { return _collection; }
    }
  }
}
