/*
 * Describes one key of a prepared meta entity: a name, a KeyKind and a collection of field name
 * expressions. The parameterless constructor builds an empty PRIMARY key. The list constructor
 * builds a Secondary key from plain field names, and GetNoKeyDefinition builds a NOKEY key over
 * FORMID. The MetaEntity and ObjectScope setters push the same values into the field collection,
 * and Init sets both on the fields before converting the model fields. XML stores the name and
 * kind as attributes followed by the field collection; the checksum takes in kind, name and fields
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using INameExpressionCollection = PritaNor.Blaise.Meta.Runtime.Expressions.INameExpressionCollection;
using NameExpressionCollection = PritaNor.Blaise.Meta.Runtime.Expressions.NameExpressionCollection;
using AtomicNameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.AtomicNameExpression;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class KeyDefinition : MetaEntityScopeItem, IIdentifiableObject, IKeyDefinition
  {
    // xml constants
    private const string xmlKeyDefinition = "KeyDefinition";
    private const string xmlName = "Name";
    private const string xmlKind = "Kind";

    // Definition
    private string _name;
    private KeyKind _kind;

    // Fields
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    private NameExpressionCollection _fields;

    internal KeyDefinition()
    {
      // These values are the starting state of keys created by KeyDefinitionAhead before their XML
      // is read.
      _name = "PRIMARY";
      _kind = KeyKind.Primary;
      _fields = new NameExpressionCollection();
    }

    public static KeyDefinition GetNoKeyDefinition()
    {
      string name = "NOKEY";
      List<string> noKeyFields = new List<string>();
      noKeyFields.Add("FORMID");
      // The object initializer runs after the constructor, so it replaces the Secondary kind set
      // there with NoKey.
      return new KeyDefinition(name, noKeyFields) { Kind = KeyKind.NoKey };
    }

    /// <summary>
    /// Each name becomes one AtomicNameExpression, in list order, and an empty list gives a key
    /// with no fields. The fields receive no MetaEntity or ObjectScope here; they get them when
    /// those properties are set on the key.
    /// </summary>
    internal KeyDefinition(string Name, List<string> fields)
    {
      _name = Name;
      _kind = KeyKind.Secondary;
      _fields = new NameExpressionCollection();
      foreach (string fieldName in fields)
      {
        AtomicNameExpression field = new AtomicNameExpression();
        field.Name = fieldName;
        _fields.Add(field);
      }
    }

    #region Helper code

    internal void Init(PritaNor.Blaise.Meta.Model.IKeyDefinition oldDefinition)
    {
      Name = oldDefinition.Name;
      // KeyStructure is cast numerically to KeyKind, so the two enums must share underlying
      // values.
      Kind = (KeyKind)oldDefinition.KeyStructure;
      // The fields receive the key's entity and scope before their Init converts the model key
      // fields.
      _fields.MetaEntity = MetaEntity;
      _fields.ObjectScope = ObjectScope;
      _fields.Init(oldDefinition.KeyFields);
    }
    #endregion

    #region IIdentifiable Members

    public string Key
    {
      get { return Name; }
    }

    public void SetKey(string value)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IKeyDefinition Members

    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }

    public KeyKind Kind
    {
      get { return _kind; }
      internal set { _kind = value; }
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public INameExpressionCollection Fields
    {
      get { return _fields; }
    }

    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        _fields.MetaEntity = MetaEntity;
      }
    }

    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        _fields.ObjectScope = ObjectScope;
      }
    }

    #endregion

    #region SerializableObject Members

    protected override string XmlStartElementName
    {
      get { return xmlKeyDefinition; }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(KeyKind), Kind));
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      this.Name = reader.GetAttribute(xmlName);
      // Enum.Parse throws if the Kind attribute is missing or is not a KeyKind member name.
      this.Kind = (KeyKind)Enum.Parse(typeof(KeyKind), reader.GetAttribute(xmlKind));
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      // Base elements are read first and then the field collection, the same order
      // WriteXmlElements uses.
      base.ReadXmlElements(reader);
      _fields.ReadXml(reader);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _fields.WriteXml(writer);
    }

    #endregion

    #region Arrayed Element handling

    /// <summary>
    /// Returns a fresh key only when the reader is at a KeyDefinition start element, and null
    /// otherwise.
    /// </summary>
    internal static KeyDefinition KeyDefinitionAhead(XmlReader reader)
    {
      return reader.IsStartElement(xmlKeyDefinition)
        ? new KeyDefinition()
        : null;
    }
    #endregion

    #region Checksums

    internal void UpdateChecksum(Checksum checksum)
    {
      // Kind enters as its numeric value, so renaming a KeyKind member leaves the checksum
      // unchanged but renumbering one changes it.
      checksum.Next((uint)Kind);
      checksum.Next(Name);
      _fields.UpdateChecksum(checksum);
    }
    #endregion
  }
}
