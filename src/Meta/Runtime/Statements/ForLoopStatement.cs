/*
 * Represents a for loop with an atomic index variable, lower and upper bound expressions, and a
 * body of statements. Init converts all four from the model and passes the loop itself to the
 * body, so the statements built there receive their enclosing loop. The overrides push entity and
 * scope to the body and to each expression that is set. The bound helpers turn the bounds into
 * integers, either from a constant or from the limits of the bound's integer type.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  public class ForLoopStatement : Statement, IForLoopStatement
  {
    #region Private fields

    private StatementCollection _body = null;
    private AtomicNameExpression _indexVariable = null;
    private Expression _lowerBound = null;
    private Expression _upperBound = null;
    #endregion

    #region Constructors
    public ForLoopStatement()
    {
      // The body exists from construction on, so the overrides and XML methods use it without a
      // null check.
      _body = GetStatementCollection();
    }

    /// <summary>
    /// Called from the constructor, before any derived constructor body runs.
    /// </summary>
    protected virtual StatementCollection GetStatementCollection()
    {
      return new StatementCollection();
    }
    #endregion;

    #region Internal methods (including construction of expressions)

    /// <summary>
    /// MetaEntity must be set before Init, because the index conversion goes through
    /// MetaEntity.ExpressionConverter; ObjectScope is passed to every conversion as well.
    /// </summary>
    public void Init(Model.IForLoopStatement oldForLoopStatement)
    {
      // The index variable is converted with Export usage; the bounds below are converted without
      // a usage.
      var converted = MetaEntity.ExpressionConverter.Convert(oldForLoopStatement.IndexVariable, this.MetaEntity, this.ObjectScope, ParameterUsage.Export, this.ObjectScope);
      _indexVariable = converted.GetExpression(this.ObjectScope) as AtomicNameExpression;
      _lowerBound = Expression.Convert(oldForLoopStatement.LowerBound, this.MetaEntity, this.ObjectScope).GetExpression(ObjectScope);
      _upperBound = Expression.Convert(oldForLoopStatement.UpperBound, this.MetaEntity, this.ObjectScope).GetExpression(ObjectScope);
      // Passing this hands the loop to the statements the body builds from the model.
      _body.Add(oldForLoopStatement.Body, this);
    }

    #endregion

    #region Overrides of BasePreparedMetaEntity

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
        _body.MetaEntity = value;
        if (_indexVariable != null)
          _indexVariable.MetaEntity = value;
        if (_lowerBound != null)
          _lowerBound.MetaEntity = value;
        if (_upperBound != null)
          _upperBound.MetaEntity = value;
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
        _body.ObjectScope = value;
        if (_indexVariable != null)
          _indexVariable.ObjectScope = value;
        if (_lowerBound != null)
          _lowerBound.ObjectScope = value;
        if (_upperBound != null)
          _upperBound.ObjectScope = value;
      }
    }

    #endregion

    #region Implementation of IStatement

    public override StatementStructure StatementStructure
    {
      get { return StatementStructure.ForLoop; }
    }

    #endregion

    #region Public Properties
    [PropertyCategory(PropertyCategory.Dependency)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public IStatementCollection Body { get { return _body; } }
    [PropertyCategory(PropertyCategory.Naming)] 
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public IAtomicNameExpression IndexVariable { get { return _indexVariable; } }
    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public IExpression LowerBound { get { return _lowerBound; } }
    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public IExpression UpperBound { get { return _upperBound; } }
    #endregion;

    #region Xml handling members
    private const string xmlIndexVariable = "IndexVariable";
    private const string xmlLowerBound = "LowerBound";
    private const string xmlUpperBound = "UpperBound";

    /// <summary>
    /// The index and each bound sit in their own elements and the body follows unwrapped; all three
    /// expressions must be set before writing.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteStartElement(xmlIndexVariable);
      _indexVariable.WriteXml(writer);
      writer.WriteEndElement();
      writer.WriteStartElement(xmlLowerBound);
      _lowerBound.WriteXml(writer);
      writer.WriteEndElement();
      writer.WriteStartElement(xmlUpperBound);
      _upperBound.WriteXml(writer);
      writer.WriteEndElement();
      _body.WriteXml(writer);
    }

    /// <summary>
    /// Reads in exactly the write order; an index that is not an AtomicNameExpression is read as
    /// null.
    /// </summary>
    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      reader.ReadStartElement(xmlIndexVariable);
      _indexVariable = Expression.ReadExpression(reader) as AtomicNameExpression;
      reader.ReadEndElement();
      reader.ReadStartElement(xmlLowerBound);
      _lowerBound = Expression.ReadExpression(reader);
      reader.ReadEndElement();
      reader.ReadStartElement(xmlUpperBound);
      _upperBound = Expression.ReadExpression(reader);
      reader.ReadEndElement();
      _body.ReadXml(reader);
    }
    #endregion;

    #region General methods
    /// <summary>
    /// A value-constant lower bound is used directly, and a name bound yields the MinValue of its
    /// integer type. Example: FOR i := 1 TO n, with n of type 1..10, gives 1 here and 10 from
    /// GetUpperBoundMaximum. Any other bound structure leaves -1.
    /// </summary>
    internal int GetLowerBoundMinimum()
    {
      int min = -1;
      switch (LowerBound.ExpressionStructure)
      {
        case ExpressionStructure.ValueConstant:
          min = (int)(LowerBound as IIntegerConstantExpression).Value;
          break;
        case ExpressionStructure.Name:
          // The name's type must be an integer type with a MinValue, and that value must fit in an
          // int.
          min = (int)(MetaEntity.GetType(LowerBound.TypeName) as IIntegerType).MinValue.Value;
          break;
      }
      return min;
    }

    /// <summary>
    /// Mirrors GetLowerBoundMinimum but uses MaxValue. Its fallback of -2 is one below the lower
    /// fallback of -1, so two fallback bounds describe an empty range.
    /// </summary>
    internal int GetUpperBoundMaximum()
    {
      int max = -2;
      switch (UpperBound.ExpressionStructure)
      {
        case ExpressionStructure.ValueConstant:
          max = (int)(UpperBound as IIntegerConstantExpression).Value;
          break;
        case ExpressionStructure.Name:
          // The name's type must be an integer type with a MaxValue.
          max = (int)(MetaEntity.GetType(UpperBound.TypeName) as IIntegerType).MaxValue.Value;
          break;
      }
      return max;
    }
    #endregion
  }
}
