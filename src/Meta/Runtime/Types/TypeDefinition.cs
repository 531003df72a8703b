/*
 * Provides named type definitions of two kinds: a direct one that owns its BaseType, and an
 * extended one that holds an ExtendedTypeName and resolves its type lazily through the owning meta
 * entity. Both serialise as a TypeDefinition element whose DefinitionStructure attribute lets
 * TypeDefinitionAhead choose the subclass before its ReadXml runs. Checksums start with the name
 * and continue with either the owned type or the type name. TypeDefinitionView pairs a definition
 * with a datamodel view and forwards name, key and structure to the definition.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal abstract class TypeDefinition : MetaEntityItem, ITypeDefinition
  {
    private string _name;

    private const string xmlName = "Name";
    private const string xmlElement = "TypeDefinition";
    private const string xmlDefinitionStructure = "DefinitionStructure";

    public abstract IBaseType BaseType { get; internal set; }

    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }
    /// <summary>
    /// Key is the name itself, so keyed lookups use the hierarchical name.
    /// </summary>
    public string Key
    {
      get { return _name; }
    }
    public void SetKey(string value)
    {
      throw new System.NotImplementedException();
    }


    public abstract TypeDefinitionStructure DefinitionStructure { get; }

    protected override string XmlStartElementName
    {
      get { return xmlElement; }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlName, this.Name);
      writer.WriteAttributeString(xmlDefinitionStructure, Enum.GetName(typeof(TypeDefinitionStructure), this.DefinitionStructure));
    }

    /// <summary>
    /// Only the name is read here; the DefinitionStructure attribute is consumed by
    /// TypeDefinitionAhead, and each subclass fixes its own structure.
    /// </summary>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      this.Name = reader.GetAttribute(xmlName);
    }

    internal virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      checksum.Next(Name);
    }

    /// <summary>
    /// Peeks at the current element without consuming it and returns null when that element is not
    /// a TypeDefinition; Enum.Parse throws if the structure attribute is missing or names no
    /// member.
    /// </summary>
    internal static TypeDefinition TypeDefinitionAhead(XmlReader reader)
    {
      if(reader.IsStartElement(xmlElement))
      {
        var structure = (TypeDefinitionStructure)Enum.Parse(typeof(TypeDefinitionStructure), reader.GetAttribute(xmlDefinitionStructure));
        switch(structure)
        {
          case TypeDefinitionStructure.Direct:
            return new DirectTypeDefinition();
          case TypeDefinitionStructure.Extended:
            return new ExtendedTypeDefinition();
        }
      }
      return null;
    }
  }


  internal class DirectTypeDefinition : TypeDefinition
  {
    private BaseType _definedType;

    public override TypeDefinitionStructure DefinitionStructure
    {
      get
      {
        return TypeDefinitionStructure.Direct;
      }
    }

    /// <summary>
    /// Passing the entity down lets the owned type tell whether it lives inside a datamodel.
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
        if (_definedType != null)
        {
          _definedType.MetaEntity = value;
        }
      }
    }
    public override IBaseType BaseType
    {
      get
      {
        return _definedType;
      }
      internal set
      {
        // Any IBaseType that is not a BaseType is stored as null.
        _definedType = value as BaseType;
      }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      // The owned type is read only if its element comes next; otherwise the definition has no
      // type.
      _definedType = PritaNor.Blaise.Meta.Runtime.Types.BaseType.BaseTypeAhead(reader);
      if(_definedType != null)
      {
        _definedType.ReadXml(reader);
      }
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _definedType.WriteXml(writer);
    }

    internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
      // Passing false as isInsideWrappedType makes value types include their special-answer
      // settings in the checksum.
      _definedType.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
    }
  }

  internal class ExtendedTypeDefinition : TypeDefinition, IExtendedTypeDefinition
  {
    private ExtendedTypeName _typeName;
    private IBaseType _wrappedType;

    internal ExtendedTypeDefinition()
      : base()
    {
      // Starts with an empty name object, so writing and checksumming have something to work on
      // before TypeName is assigned.
      _typeName = new ExtendedTypeName();
    }
    public override TypeDefinitionStructure DefinitionStructure
    {
      get
      {
        return TypeDefinitionStructure.Extended;
      }
    }

    public IExtendedTypeName TypeName
    {
      get { return _typeName; }
      internal set { _typeName = value as ExtendedTypeName; }
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _typeName.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      // A type name read back that is not an ExtendedTypeName is stored as null.
      _typeName = BaseTypeName.ReadTypeName(reader) as ExtendedTypeName;
    }

    /// <summary>
    /// Resolved through MetaEntity on first access and cached afterwards; the setter ignores its
    /// value.
    /// </summary>
    public override IBaseType BaseType
    {
      get
      {
        if(_wrappedType == null)
        {
          _wrappedType = MetaEntity.GetType(this.TypeName);
        }
        return _wrappedType;
      }
      internal set
      {
      }
    }

    internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
      _typeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
    }
  }

  /// <summary>
  /// Delegates name, key and structure to the wrapped definition and leaves BaseType to subclasses
  /// that have the datamodel view.
  /// </summary>
  internal abstract class TypeDefinitionView : ITypeDefinition
  {
    private TypeDefinition _definition;
    private PreparedDatamodelView _datamodelView;

    internal TypeDefinitionView(TypeDefinition definition, PreparedDatamodelView datamodelView)
    {
      _definition = definition;
      _datamodelView = datamodelView;
    }


    public string Name
    {
      get { return _definition.Name; }
    }

    protected TypeDefinition Definition
    {
      get { return _definition; }
    }

    protected PreparedDatamodelView DatamodelView
    {
      get { return _datamodelView; }
    }

    public abstract IBaseType BaseType { get; }

    public TypeDefinitionStructure DefinitionStructure
    {
      get { return _definition.DefinitionStructure; }
    }

    public string Key
    {
      get { return _definition.Key; }
    }
    public void SetKey(string value)
    {
      throw new NotImplementedException();
    }
  }
}
