/*
 * Describes a named parallel of a prepared meta entity together with the name expression of the
 * field it refers to. Init converts the model field expression using the current MetaEntity and
 * ObjectScope. The MetaEntity, ObjectScope and FieldName setters keep the expression's context in
 * step with the definition's. RoleTexts and ModeRoleTexts read the texts from the referenced
 * field's information and return null when the expression does not refer to a field. XML stores
 * the name as an attribute and the field expression as a child element.
 */
using System;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using IModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IModeRoleTextsCollection;
using INameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression;
using IRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleTextsCollection;
using NameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.NameExpression;
using Expression = PritaNor.Blaise.Meta.Runtime.Expressions.Expression;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class ParallelDefinition : MetaEntityScopeItem, IMultiModeParallelDefinition
  {
    // xml constants
    private const string xmlParallelDefinition = "ParallelDefinition";
    private const string xmlName = "Name";

    // Properties
    private string _name;

    // Parallel field
    private NameExpression _fieldName;

    /// <summary>
    /// A new definition starts with an empty name and no field expression.
    /// </summary>
    internal ParallelDefinition()
    {
      _name = string.Empty;
      _fieldName = null;
    }


    #region Helper code

    internal void Init(PritaNor.Blaise.Meta.Model.IParallelDefinition oldParallel)
    {
      Name = oldParallel.Name;
      // Conversion uses MetaEntity and ObjectScope as they are when Init runs. Assigning
      // _fieldName directly skips the FieldName setter. If the converted expression is not a
      // NameExpression, the as-cast leaves _fieldName null.
      ConvertedExpression converted = Expression.Convert(oldParallel.FieldName as PritaNor.Blaise.Meta.Model.IExpression, MetaEntity, ObjectScope);
      _fieldName = converted.DefinedExpression as NameExpression;
    }
    #endregion
    #region IParallelDefinition Members

    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }

    public INameExpression FieldName
    {
      get { return _fieldName; }
      internal set
      {
        // A value that is not a NameExpression is stored as null. A non-null value takes the
        // definition's current MetaEntity and ObjectScope.
        _fieldName = value as NameExpression;
        if (_fieldName != null)
        {
          _fieldName.MetaEntity = MetaEntity;
          _fieldName.ObjectScope = ObjectScope;
        }
      }
    }
    public IRoleTextsCollection RoleTexts
    {
      get
      {
        // The result is null when there is no field expression, when the expression names
        // something other than a field, or when its information does not implement
        // IFieldInformation.
        if ((FieldName != null) && (FieldName.ObjectStructure == ObjectStructure.Field))
        {
          IFieldInformation @field = FieldName.Information as IFieldInformation;
          if (@field != null)
            return @field.RoleTexts;
        }
        return null;
      }
    }
    #endregion

    #region SerializableObject Members

    protected override string XmlStartElementName
    {
      get { return xmlParallelDefinition; }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlName, Name);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      this.Name = reader.GetAttribute(xmlName);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      // Assigning through the FieldName setter gives the read expression the current context, and
      // a result that is not a NameExpression is stored as null.
      this.FieldName = Expression.ReadExpression(reader) as NameExpression;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _fieldName.WriteXml(writer);
    }
    #endregion

    #region Arrayed Element handling

    /// <summary>
    /// Creates an empty definition when the reader is at a ParallelDefinition start element, and
    /// returns null otherwise.
    /// </summary>
    internal static ParallelDefinition ParalellDefinitionAhead(XmlReader reader)
    {
      return reader.IsStartElement(xmlParallelDefinition)
        ? new ParallelDefinition()
        : null;
    }
    #endregion

    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        // The null check lets the context be set before any field expression exists. A later
        // FieldName assignment then copies the context onto the expression.
        if (_fieldName != null) _fieldName.MetaEntity = value;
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
        if (_fieldName != null) _fieldName.ObjectScope = value;
      }
    }

    #region IMultiModeParallelDefinition Members

    public IModeRoleTextsCollection ModeRoleTexts
    {
      get
      {
        // Applies the same checks as RoleTexts, except that the field information must implement
        // IHasModeRoleTexts.
        if ((FieldName != null) && (FieldName.ObjectStructure == ObjectStructure.Field))
        {
          IHasModeRoleTexts @field = FieldName.Information as IHasModeRoleTexts;
          if (@field != null)
            return @field.ModeRoleTexts;
        }
        return null;
      }
    }

    #endregion
  }
}
