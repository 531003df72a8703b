/*
 * Describes one level of a field's typed structure, identified by an index, for either a
 * FieldDefinition or a FieldDefinitionView. Kind, texts, tag, ID and generated flag are passed
 * through to the owner. Special-answer setting definitions are built lazily from the scope and the
 * TypeName of this level, and the settings collection comes from them together with the entity's
 * special-answer dictionary. Per-mode settings are built anew on each call, and the view class
 * walks nested array levels by increasing the index.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// This is an internal class and should not be used in api code.
  /// </summary>
  internal class FieldInformation : TypedObjectInformation, IMultiModeFieldInformation
  {
    /// <summary>
    /// Owning definition; the Owner override gives it to the base class, and most properties read
    /// from it.
    /// </summary>
    private FieldDefinition _owner;
    private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;
    private SpecialAnswerCollection _specialAnswerSettings;

    internal FieldInformation(FieldDefinition owner, int index)
      : base(index)
    {
      _owner = owner;
    }

    #region IFieldInformation members

    public bool IsRequired
    {
      get
      {
        // When MetaEntity has no special-answer dictionary, the SpecialAnswerSettings getter
        // throws first, with the name SpecialAnswerSettings.
        if (SpecialAnswerSettings != null)
        {
          return _specialAnswerSettings.IsRequired;
        }
        else
        {
          throw new MultiModeException("IsRequired", "Field");
        }
      }
    }

    public FieldKind FieldKind
    {
      get { return _owner.FieldKind; }
    }

    public ISpecialAnswerCollection SpecialAnswerSettings
    {
      get
      {
        if (_specialAnswerSettings == null)
        {
          // Cached on first read, so a later change of MetaEntity does not change the returned
          // collection.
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
    #endregion

    /// <summary>
    /// Gives the base class the owning definition it works with.
    /// </summary>
    protected override TypedObjectDefinition Owner
    {
      get { return _owner; }
    }

    #region IFieldInformation2 Members

    public IRoleTextsCollection RoleTexts
    {
      get { return _owner.RoleTexts; }
    }

    public IObjectScope ObjectScope
    {
      get { return _owner.ObjectScope; }
    }

    public ICategoryTextsCollection CategoryTexts
    {
      get { return _owner.CategoryTexts; }
    }

    public string Tag
    {
      get { return _owner.Tag; }
    }

    public bool IsGenerated
    {
      get { return _owner.IsGenerated; }
    }

    public int ID
    {
      get { return _owner.ID; }
    }
    #endregion

    #region IMultiModeFieldInformation Members

    public IModeRoleTextsCollection ModeRoleTexts
    {
      get { return _owner.ModeRoleTexts; }
    }

    public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
    {
      get
      {
        // Uses this level's TypeName, not the owner's, so an array element level gets definitions
        // for its own type.
        if (_specialAnswerSettingDefinitions == null)
        {
          _specialAnswerSettingDefinitions = new SpecialAnswerSettingDefinitionCollection(ObjectScope, TypeName);
        }
        return _specialAnswerSettingDefinitions;
      }
    }

    /// <summary>
    /// For a multi-mode datamodel, builds a collection from the mode's settings dictionary on each
    /// call; otherwise it uses IsRequired, which can throw.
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
    /// Returns a new collection per call for multi-mode datamodels, and the cached settings
    /// otherwise.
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
  /// Type-level information for a FieldDefinitionView; its type name, metadata entity and scope
  /// come from the view, so the results follow the view's mode and dictionary.
  /// </summary>
  internal class FieldInformationView : IFieldInformation2
  {
    private FieldDefinitionView _owner;
    private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;
    private SpecialAnswerCollection _specialAnswerSettings;
    /// <summary>
    /// Position in the owner's type sequence; it selects the type name through the owner's GetType.
    /// </summary>
    private int _index;

    internal FieldInformationView(FieldDefinitionView owner, int index)
    {
      _owner = owner;
      _index = index;
    }

    #region IFieldInformation members

    /// <summary>
    /// Returns false instead of throwing when no settings exist.
    /// </summary>
    public bool IsRequired
    {
      get { return SpecialAnswerSettings != null && _specialAnswerSettings.IsRequired; }
    }

    public FieldKind FieldKind
    {
      get { return _owner.FieldKind; }
    }

    public ISpecialAnswerCollection SpecialAnswerSettings
    {
      get
      {
        if (_specialAnswerSettings == null)
        {
          // Expects the owner's MetaEntity, the datamodel view, to implement
          // IHasSpecialAnswerDictionary; the collection is then cached.
          _specialAnswerSettings = new SpecialAnswerCollection(SpecialAnswerSettingDefinitions, 
            ((MetaEntity as IHasSpecialAnswerDictionary).SpecialAnswerDictionary));
        }
        return _specialAnswerSettings;
      }
    }
    #endregion

    #region IFieldInformation2 Members

    public IRoleTextsCollection RoleTexts
    {
      get { return _owner.RoleTexts; }
    }

    public ICategoryTextsCollection CategoryTexts
    {
      get { return _owner.CategoryTexts; }
    }

    public string Tag
    {
      get { return _owner.Tag; }
    }

    public bool IsGenerated
    {
      get { return _owner.IsGenerated; }
    }

    public int ID
    {
      get { return _owner.ID; }
    }
    #endregion

    #region ITypedObjectInformation Members

    public IBaseTypeName TypeName
    {
      get { return _owner.GetType(_index); }
    }

    /// <summary>
    /// A nested array level points to the next index, so each call moves one level further into the
    /// array's member types.
    /// </summary>
    public ITypedObjectInformation GetItemInformation()
    {
      if (TypeName.TypeStructure == TypeStructure.Array)
      {
        return _owner.GetObjectInformation(_index + 1);
      }
      return null;
    }
    #endregion

    #region IObjectDefinition Members

    public ObjectStructure ObjectStructure
    {
      get { return _owner.ObjectStructure; }
    }
    #endregion

    #region IMetaEntityItem Members

    public IBasePreparedMetaEntity MetaEntity
    {
      get { return _owner.MetaEntity; }
    }
    #endregion

    #region IHasObjectScope Members

    public IObjectScope ObjectScope
    {
      get { return _owner.ObjectScope; }
    }
    #endregion

    #region IMultiModeFieldInformation Members

    /// <summary>
    /// Built once from the scope and this level's TypeName at first access.
    /// </summary>
    public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
    {
      get {
        if (_specialAnswerSettingDefinitions == null)
        {
          _specialAnswerSettingDefinitions = new SpecialAnswerSettingDefinitionCollection(ObjectScope, TypeName);
        }
        return _specialAnswerSettingDefinitions;
      }
    }
    #endregion
  }
}
