/*
 * Represents a check statement that refers to one local name. Init converts the model's check
 * expression and keeps its DefinedExpression. The overrides keep that expression on the
 * statement's entity and scope. In XML the expression follows the base elements directly, with no
 * wrapping element.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  internal class CheckStatement : Statement, ICheckStatement
  {
    #region Private fields

    private LocalNameExpression _check = null;
    #endregion;

    #region Implementation of IStatement

    public override StatementStructure StatementStructure { get { return StatementStructure.Check; } }

    #endregion

    #region Internal methods
    internal void Init(Model.ICheckStatement oldCheckStatement)
    {
      var converted = Expression.Convert(oldCheckStatement.Check, this.MetaEntity, this.ObjectScope);
      // Takes DefinedExpression from the conversion result rather than calling GetExpression; a
      // result that is not a LocalNameExpression leaves _check null.
      _check = converted.DefinedExpression as LocalNameExpression;
    }
    #endregion

    #region Public Properties
    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public ILocalNameExpression Check { get { return _check; } }
    #endregion;

    #region Overrides of BasePreparedMetaEntity

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      set
      {
        base.MetaEntity = value;

        if (_check != null)
          _check.MetaEntity = value;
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

        if (_check != null)
          _check.ObjectScope = value;
      }
    }

    #endregion

    #region Xml handling members

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // No wrapper element is written, so ReadXmlElements reads the next expression straight after
      // the base elements; _check must be non-null at this point.
      _check.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _check = Expression.ReadExpression(reader) as LocalNameExpression;
    }
    #endregion
  }
}
