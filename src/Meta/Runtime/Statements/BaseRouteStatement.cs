/*
 * Base for route statements that name one main field; each subclass supplies the route Method.
 * Init converts the main field from the model, and the MetaEntity and ObjectScope overrides pass
 * their values on to that field. The field is written inside a MainField element, and reading
 * expects that element in the same place.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  internal abstract class BaseRouteStatement : Statement
  {
    public abstract RouteMethod Method { get; }
    private LocalNameExpression _mainField = null;

    public ILocalNameExpression MainField
    {
      get { return _mainField; }
      // A value that is not a LocalNameExpression is stored as null; this setter does not copy the
      // entity or the scope onto the field.
      internal set { _mainField = value as LocalNameExpression; }
    }

    /// <summary>
    /// MetaEntity and ObjectScope should be set before this call, as the conversion uses both.
    /// </summary>
    public void Init(Model.ILocalNameExpression oldMainField)
    {
      _mainField = Expression.Convert(oldMainField, this.MetaEntity, this.ObjectScope).GetExpression(ObjectScope) as LocalNameExpression;
    }

    #region XML

    private const string xmlMainField = "MainField";

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteStartElement(xmlMainField);
      // _mainField must be set before writing, because it is written without a null check.
      _mainField.WriteXml(writer);
      writer.WriteEndElement();
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      reader.ReadStartElement(xmlMainField);
      _mainField = Expression.ReadExpression(reader) as LocalNameExpression;
      reader.ReadEndElement();
    }

    #endregion

    #region Overrides of BasePreparedMetaEntity

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      set
      {
        base.MetaEntity = value;

        if (_mainField != null)
          _mainField.MetaEntity = value;
      }
    }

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

        if (_mainField != null)
          _mainField.ObjectScope = value;
      }
    }

    #endregion
  }
}
