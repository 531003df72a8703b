/*
 * Represents an assignment of a right-hand expression to a left-hand name inside a statement list.
 * Init builds both sides from a Model.IAssignmentStatement. When the target is set-like and the
 * right side has no type, the right side takes the left side's type name. The side setters and the
 * MetaEntity and ObjectScope overrides keep both expressions on the statement's entity and scope.
 * In XML each side sits in its own element, and the static Contains overloads search an expression
 * recursively for an atomic name.
 */
#region Using Directives
using System;
using System.Linq;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;
#endregion

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  public class AssignmentStatement : Statement, IAssignmentStatement
  {
    #region Private Fields

    private NameExpression _leftHandSide = null;
    private Expression _rightHandSide = null;

    #endregion Private Fields

    #region Constructors

    #endregion Public Constructors

    #region Public Properties

    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public INameExpression LeftHandSide
    {
      get { return _leftHandSide; }
      internal set
      {
        // The as cast stores null for any INameExpression that is not a NameExpression, and then
        // the entity and scope copy below is skipped.
        _leftHandSide = value as NameExpression;

        if (_leftHandSide != null)
        {
          // Copies the statement's current entity and scope, so a side assigned after them still
          // matches; the overrides further down cover the opposite order.
          _leftHandSide.MetaEntity = MetaEntity;
          _leftHandSide.ObjectScope = ObjectScope;
        }
      }
    }

    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expandable: true, expandedText: true, expandedPreparedText: true)]
    [Edit(group: "code", isBaseValue: true)]
    public IExpression RightHandSide
    {
      get { return _rightHandSide; }
      internal set
      {
        // A value that is not an Expression is stored as null.
        _rightHandSide = value as Expression;

        if (_rightHandSide != null)
        {
          _rightHandSide.MetaEntity = MetaEntity;
          _rightHandSide.ObjectScope = ObjectScope;
        }
      }
    }

    #endregion

    #region XML

    private const string xmlLeftHandSide = "LeftHandSide";
    private const string xmlRightHandSide = "RightHandSide";

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // A null side writes no element at all.
      if (_leftHandSide != null)
      {
        writer.WriteStartElement(xmlLeftHandSide);
        _leftHandSide.WriteXml(writer);
        writer.WriteEndElement();
      }

      if (_rightHandSide != null)
      {
        writer.WriteStartElement(xmlRightHandSide);
        _rightHandSide.WriteXml(writer);
        writer.WriteEndElement();
      }

    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      // Reading expects a LeftHandSide element and then a RightHandSide element, both present and
      // in the same order that WriteXmlElements uses.
      reader.ReadStartElement(xmlLeftHandSide);
      // A left-hand expression that is not a NameExpression is read as null.
      _leftHandSide = Expression.ReadExpression(reader) as NameExpression;
      reader.ReadEndElement();

      reader.ReadStartElement(xmlRightHandSide);
      _rightHandSide = Expression.ReadExpression(reader);
      reader.ReadEndElement();
    }

    #endregion

    #region Implementation of IStatement

    public override StatementStructure StatementStructure
    {
      get { return StatementStructure.Assignment; }
    }

    #endregion


    #region Internal Methods

    /// <summary>
    /// Example: for A[3] the index is a value constant, so this returns true; for A[i] it returns
    /// false, as it does for a null argument.
    /// </summary>
    internal static bool ArrayIndexIsValueConstant(IArrayMemberExpression arrayMember)
    {
      return (arrayMember != null && arrayMember.Index.ExpressionStructure == ExpressionStructure.ValueConstant);
    }

    /// <summary>
    /// Returns true as soon as any argument contains the name; a null call or one without arguments
    /// gives false.
    /// </summary>
    internal static bool Contains(IAppliedFunctionExpression expression, IAtomicNameExpression atomicName)
    {
      if (expression != null)
      {
        foreach (IExpression argument in expression.Arguments)
        {
          if (AssignmentStatement.Contains((Expression)argument, atomicName))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Walks the parts of a name: array and index for an array member, parent and child for a block
    /// child, external and field for an external field. Example: searching Scores[i] for i checks
    /// Scores first and then matches on the index.
    /// </summary>
    internal static bool Contains(INameExpression expression, IAtomicNameExpression atomicName)
    {
      if (expression != null)
      {
        switch (expression.NameStructure)
        {
          case NameStructure.ArrayMember:
            return AssignmentStatement.Contains((INameExpression)((IArrayMemberExpression)expression).Array, atomicName) ||
                   AssignmentStatement.Contains(((IArrayMemberExpression)expression).Index, atomicName);
          case NameStructure.Atomic:
            // Names compare ordinally and ignore case, so Age matches AGE; atomicName must be
            // non-null once an atomic name is reached.
            return StringComparer.OrdinalIgnoreCase.Equals(((IAtomicNameExpression)expression).Name, atomicName.Name);
          case NameStructure.BlockChild:
            return AssignmentStatement.Contains(((IBlockChildExpression)expression).Parent, atomicName) ||
                   AssignmentStatement.Contains((INameExpression)((IBlockChildExpression)expression).Child, atomicName);
          case NameStructure.ExternalField:
            return AssignmentStatement.Contains(((IExternalFieldExpression)expression).External, atomicName) ||
                   AssignmentStatement.Contains(((IExternalFieldExpression)expression).Field, atomicName);
        }
      }
      // A null expression, and any name structure other than the four above, gives false.
      return false;
    }

    /// <summary>
    /// Entry point for the search: only applied functions and names are searched, and every other
    /// expression structure yields false.
    /// </summary>
    public static bool Contains(IExpression expression, IAtomicNameExpression atomicName)
    {
      if (expression != null)
      {
        switch (expression.ExpressionStructure)
        {
          case ExpressionStructure.AppliedFunction:
            return AssignmentStatement.Contains(expression as IAppliedFunctionExpression, atomicName);
          case ExpressionStructure.Name:
            return AssignmentStatement.Contains(expression as INameExpression, atomicName);
        }
      }
      return false;
    }

    /// <summary>
    /// MetaEntity and ObjectScope should be set before this call, since both conversions receive
    /// them.
    /// </summary>
    internal void Init(Model.IAssignmentStatement oldAssignmentStatement)
    {
      var converted = Expression.Convert(oldAssignmentStatement.LeftHandSide, MetaEntity, ObjectScope, ParameterUsage.Transit, true);
      _leftHandSide = converted.GetExpression(ObjectScope) as NameExpression;
      // Set expressions are converted by ConstantExpression.Convert; every other right side uses
      // the general converter.
      if (oldAssignmentStatement.RightHandSide.ExpressionStructure == Model.ExpressionStructure.Set)
      {
        _rightHandSide = ConstantExpression.Convert(oldAssignmentStatement.RightHandSide as Model.ISetExpression);
      }
      else
      {
        _rightHandSide = Expression.Convert(oldAssignmentStatement.RightHandSide, MetaEntity, ObjectScope).GetExpression(ObjectScope);
      }

      // The right side takes the left side's type only when it has no type name of its own, it
      // accepts one, and the left side is an enumeration, classification or set. Example: a set
      // constant assigned to a set-typed field ends up typed as that field's set type; for a left
      // side of any other type structure nothing changes.
      if (RightHandSide.TypeName == null && LeftHandSide.TypeName != null && this.RightHandSide is ISetTypeName)
      {
        switch (LeftHandSide.TypeName.TypeStructure)
        {
          case TypeStructure.Enumeration:
          case TypeStructure.Classification:
          case TypeStructure.Set:
            (RightHandSide as ISetTypeName).SetTypeName(LeftHandSide.TypeName);
            break;
        }
      }
    }

    #endregion


    #region Overrides of BasePreparedMetaEntity

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; } 
      // Pushes the new entity down to each side that is set.
      set
      {
        base.MetaEntity = value;

        if (_leftHandSide != null)
          _leftHandSide.MetaEntity = value;
        if (_rightHandSide != null)
          _rightHandSide.MetaEntity = value;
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
      // Propagates the scope to both sides in the same way that MetaEntity propagates the entity.
      set
      {
        base.ObjectScope = value;

        if (_leftHandSide != null)
          _leftHandSide.ObjectScope = value;
        if (_rightHandSide != null)
          _rightHandSide.ObjectScope = value;
      }
    }

    #endregion

  }
}
