/*
 * Records a key by name, together with the fields that supply its start values. Init copies both
 * from the model's key definition, and the overrides pass entity and scope on to the field
 * collection. In XML it is a KeyDefinition element with a KeyName attribute and the field names as
 * child content. KeyAssignmentAhead tests whether such an element comes next in the reader.
 */
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  internal class KeyAssignment : MetaEntityScopeItem, IKeyAssignment, IIdentifiableObject
  {
    #region XML
    private const string xmlKeyAssignment = "KeyDefinition";
    private const string xmlKeyName = "KeyName";
    #endregion

    #region Private fields
    private string _keyName;
    /// <summary>
    /// Created in the constructor and never reassigned, so members use it without a null check.
    /// </summary>
    private NameExpressionCollection _startValueFields;
    #endregion

    #region Constructors and (internal) initialization

    internal KeyAssignment()
    {
      _startValueFields = new NameExpressionCollection();
    }

    #endregion;

    #region Public properties of IKeyAssignment

    [PropertyCategory(PropertyCategory.Naming)]
    public string KeyName
    {
      get { return _keyName; }
      internal set { _keyName = value; }
    }

    [PropertyCategory(PropertyCategory.Dependency)]
    public INameExpressionCollection StartValueFields
    {
      get { return _startValueFields; }
    }

    #endregion

    #region Overrides of BasePreparedMetaEntity

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        _startValueFields.ObjectScope = value;
      }
    }

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        _startValueFields.MetaEntity = value;
      }
    }
    #endregion

    #region Xml handling members

    protected override string XmlStartElementName
    {
      get { return xmlKeyAssignment; }
    }

    /// <summary>
    /// Writes only KeyName and does not call base, so no base attributes appear; ReadXmlAttributes
    /// likewise reads only KeyName.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlKeyName, KeyName);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      KeyName = reader.GetAttribute(xmlKeyName);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _startValueFields.ReadXml(reader);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _startValueFields.WriteXml(writer);
    }

    /// <summary>
    /// Only peeks: it returns an empty instance when the reader is at a KeyDefinition start element
    /// and null otherwise. The caller still has to read the returned instance from the XML to fill
    /// it.
    /// </summary>
    internal static KeyAssignment KeyAssignmentAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlKeyAssignment))
      {
        return new KeyAssignment();
      }
      return null;
    }

    internal void Init(Model.IKeyAssignment oldDefinition)
    {
      KeyName = oldDefinition.Name;
      _startValueFields.Init(oldDefinition.FieldNames);
    }

    #endregion

    /// <summary>
    /// The IIdentifiableObject identity comes from KeyName; SetKey always throws, so change KeyName
    /// to change the key.
    /// </summary>
    public string Key { get { return KeyName; } }

    public void SetKey(string value)
    {
      // The key follows from KeyName.
      throw new System.NotSupportedException();
    }
  }
}
