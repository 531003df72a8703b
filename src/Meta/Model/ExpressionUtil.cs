using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace PritaNor.Blaise.Meta.Model
{
  /// <summary> 
  /// Utility class for creating Blaise expressions. 
  /// </summary>
  public static class ExpressionUtil
  {
    /// <summary> 
    /// Creates a new instance of <see cref="IExpression"/> that implements the given expession structure. 
    /// </summary>
    /// <param name="expressionStructure">The kind of expression to created.</param>
    /// <returns>A new instance of expression that implements the given structure.</returns>
    public static IExpression CreateExpression(ExpressionStructure expressionStructure)
    {
      // Any structure without a case here gives null, and callers that cast the result would then
      // fail.
      switch (expressionStructure)
      {
        case ExpressionStructure.AppliedFunction:
          return new AppliedFunctionExpression();
        case ExpressionStructure.CollectionMember:
          return new CollectionMember();
        case ExpressionStructure.ComposedName:
          return new ComposedName();
        case ExpressionStructure.Constant:
          return new ConstantExpression();
        case ExpressionStructure.Name:
          return new AtomicNameExpression();
        case ExpressionStructure.Set:
          return new SetExpression();
        case ExpressionStructure.Range:
          return new RangeExpression();
        case ExpressionStructure.Array:
          return new ArrayConstExpression();
      }
      return null;
    }

    /// <summary>
    /// With isOptional false, a missing start element is left to ReadStartElement; with true, null
    /// ends the caller's read loop.
    /// </summary>
    internal static Expression ReadExpression(XmlReader reader, bool isOptional)
    {
      Expression result;

      if (Expression.ReadStartElement(reader, isOptional))
      {
        // The structure is read before the content because it decides which concrete type parses
        // that content.
        result = CreateExpression(Expression.ReadXmlExpressionStructure(reader)) as Expression;
        result.ReadXmlContent(reader);
        return result;
      }
      return null;
    }

    /// <summary> 
    /// Substitutes the given expression's local names with the expression they mean. 
    /// </summary>
    /// <param name="expression">Expression to be substituted.</param>
    /// <param name="localValues">Dictionary where names are mapped to expressions.</param>
    /// <returns>The result of substituting the expression with the local values and validating it.</returns>
    public static IExpression SubstituteWithExp(IExpression expression, IDictionary<string, IExpression> localValues)
    {
      return SubstituteWithExp(expression, localValues, true, false);
    }

    /// <summary>
    /// Same dispatch as Substitute, except that names are replaced by copies of expressions instead
    /// of number constants. Constants, ranges and sets are copied without substitution, and any
    /// other structure is returned as the same instance.
    /// </summary>
    private static IExpression SubstituteWithExp(IExpression expression, IDictionary<string, IExpression> localValues, bool validate, bool isMemberOfEntity)
    {
      if (expression != null)
      {
        switch (expression.ExpressionStructure)
        {
          case ExpressionStructure.Name:
            return SubstituteWithExp(expression as IAtomicNameExpression, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.CollectionMember:
            return SubstituteWithExp(expression as ICollectionMember, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.ComposedName:
            return SubstituteWithExp(expression as IComposedName, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.AppliedFunction:
            return SubstituteWithExp(expression as IAppliedFunctionExpression, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.Constant:
            return Copy(expression as IConstantExpression, validate, isMemberOfEntity);
          case ExpressionStructure.Range:
            return Copy(expression as IRangeExpression, validate, isMemberOfEntity);
          case ExpressionStructure.Set:
            return Copy(expression as ISetExpression, validate, isMemberOfEntity);
        }
      }
      return expression;
    }

    private static IExpression SubstituteWithExp(IAtomicNameExpression nameExpression, IDictionary<string, IExpression> localValues, bool validate, bool isMemberOfEntity)
    {
      AtomicNameExpression result;

      // A name found in the map becomes a copy of the mapped expression, so the map's values are
      // never shared with the result.
      if ((localValues != null) && (localValues.ContainsKey(nameExpression.Name)))
      {
        return Copy(localValues[nameExpression.Name], validate, isMemberOfEntity);
      }
      result = null;
      // A procedure field is rebuilt with its existing definition and is not validated, because
      // validation could not resolve it from a name alone.
      if (nameExpression.Kind == NameKind.Procedure)
      {
        AtomicNameExpression atomicNameExpression = nameExpression as AtomicNameExpression;
        if (atomicNameExpression.IsProcedureField)
        {
          result = new AtomicNameExpression(atomicNameExpression.Name, atomicNameExpression.Definition as IProcedureDefinition);
        }
      }
      
      if (result == null)
      {
        result = CreateExpression(ExpressionStructure.Name) as AtomicNameExpression;
        result.Name = nameExpression.Name;
        if (validate)
        {
          SetContextAndValidate(nameExpression, result, isMemberOfEntity);
        }

      }
      return result;
    }

    private static IExpression SubstituteWithExp(ICollectionMember arrayMember, IDictionary<string, IExpression> localValues, bool validate, bool isMemberOfEntity)
    {
      Expression result;

      // The collection is validated, but the index is not, since the index is checked as part of
      // the new member. Passing fullCopy false links both parts in directly, because they are
      // already fresh copies.
      result = CreateCollectionMember(SubstituteWithExp(arrayMember.Collection, localValues, true, isMemberOfEntity) as ILocalNameExpression,
                                      SubstituteWithExp(arrayMember.Index, localValues, false, isMemberOfEntity), false, isMemberOfEntity) as Expression;
      if (validate)
      {
        SetContextAndValidate(arrayMember, result, isMemberOfEntity);
      }
      return result;
    }

    private static IExpression SubstituteWithExp(IComposedName composedName, IDictionary<string, IExpression> localValues, bool validate, bool isMemberOfEntity)
    {
      // The validate argument is not used here; the composed result is always validated and gets
      // the definitions context.
      return CreateComposedExpression(SubstituteWithExp(composedName.Parent, localValues, true, isMemberOfEntity) as INameExpression,
                                      SubstituteWithExp(composedName.Child, localValues, false, isMemberOfEntity) as ILocalNameExpression,
                                      true, true, true, isMemberOfEntity);
    }

    private static IExpression SubstituteWithExp(IAppliedFunctionExpression appliedFunction, IDictionary<string, IExpression> localValues, bool validate, bool isMemberOfEntity)
    {
      AppliedFunctionExpression result;

      result = CreateExpression(ExpressionStructure.AppliedFunction) as AppliedFunctionExpression;
      result.FunctionName.Name = appliedFunction.FunctionName.Name;
      // Arguments are substituted without validation each; the whole function is validated once at
      // the end, after FunctionName is set.
      SubstituteExpressions(appliedFunction.Arguments, result.Arguments, localValues, isMemberOfEntity);
      if (validate)
      {
        SetContextAndValidate(appliedFunction, result, isMemberOfEntity);
      }
      return result;
    }

    private static void SubstituteExpressions(IExpressionCollection sourceExpressions, IExpressionCollection targetExpressions, IDictionary<string, IExpression> localValues, bool isMemberOfEntity)
    {
      foreach (IExpression expression in sourceExpressions)
      {
        targetExpressions.Add(SubstituteWithExp(expression, localValues, false, isMemberOfEntity));
      }
    }

    /// <summary> 
    /// Substitutes the given expression's local names with the number values they mean. 
    /// </summary>
    /// <param name="expression">Expression to be substituted.</param>
    /// <param name="localValues">Dictionary where names are mapped to number values.</param>
    /// <returns>The result of substituting the expression with the local values and validating it.</returns>
    public static IExpression Substitute(IExpression expression, IDictionary<string, int> localValues)
    {
      return Substitute(expression, localValues, true, true);
    }

    /// <summary> 
    /// Creates a copy of the given expression. 
    /// </summary>
    /// <param name="expression">Expression to copy.</param>
    /// <returns>An expression that contains the same logic as the given expression.</returns>
    public static IExpression Copy(IExpression expression)
    {
      return Copy(expression, true, true);
    }

    /// <summary>
    /// Replaces names found in localValues with number constants. With a null map this just makes a
    /// deep copy, and that is how Copy works.
    /// </summary>
    private static IExpression Substitute(IExpression expression, IDictionary<string, int> localValues, bool validate, bool isMemberOfEntity)
    {
      if (expression != null)
      {
        switch (expression.ExpressionStructure)
        {
          case ExpressionStructure.Name:
            return Substitute(expression as IAtomicNameExpression, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.CollectionMember:
            return Substitute(expression as ICollectionMember, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.ComposedName:
            return Substitute(expression as IComposedName, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.AppliedFunction:
            return Substitute(expression as IAppliedFunctionExpression, localValues, validate, isMemberOfEntity);
          case ExpressionStructure.Constant:
            return Copy(expression as IConstantExpression, validate, isMemberOfEntity);
          case ExpressionStructure.Range:
            return Copy(expression as IRangeExpression, validate, isMemberOfEntity);
          case ExpressionStructure.Set:
            return Copy(expression as ISetExpression, validate, isMemberOfEntity);
        }
      }
      return expression;
    }

    private static IExpression Substitute(IAtomicNameExpression nameExpression, IDictionary<string, int> localValues, bool validate, bool isMemberOfEntity)
    {
      IConstantExpression constant;
      AtomicNameExpression result;
      int value;

      // For example, a map entry {"i": 3} turns the name i into the Number constant "3".
      // InvariantCulture keeps the text free of locale formatting.
      if ((localValues != null) && (localValues.ContainsKey(nameExpression.Name)))
      {
        // The new constant returns without context or validation, even when validate is true.
        constant = CreateExpression(ExpressionStructure.Constant) as IConstantExpression;
        constant.TypeStructure = ConstantTypeStructure.Number;
        value = localValues[nameExpression.Name];
        constant.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return constant;
      }
      result = null;
      if (nameExpression.Kind == NameKind.Procedure)
      {
        AtomicNameExpression atomicNameExpression = nameExpression as AtomicNameExpression;
        if (atomicNameExpression.IsProcedureField)
        {
          result = new AtomicNameExpression(atomicNameExpression.Name, atomicNameExpression.Definition as IProcedureDefinition);
        }
      }

      if (result == null)
      {
        result = CreateExpression(ExpressionStructure.Name) as AtomicNameExpression;
        result.Name = nameExpression.Name;
        if (validate)
        {
          SetContextAndValidate(nameExpression, result, isMemberOfEntity);
        }
      }
      return result;
    }

    private static IExpression Substitute(ICollectionMember arrayMember, IDictionary<string, int> localValues, bool validate, bool isMemberOfEntity)
    {
      Expression result;

      result = CreateCollectionMember(Substitute(arrayMember.Collection, localValues, true, isMemberOfEntity) as ILocalNameExpression, 
                                      Substitute(arrayMember.Index, localValues, false, isMemberOfEntity), false, isMemberOfEntity) as Expression;
      if (validate)
      {
        SetContextAndValidate(arrayMember, result, isMemberOfEntity);
      }
      return result;
    }

    private static IExpression Substitute(IComposedName composedName, IDictionary<string, int> localValues, bool validate, bool isMemberOfEntity)
    {
      return CreateComposedExpression(Substitute(composedName.Parent, localValues, true, isMemberOfEntity) as INameExpression, 
                                      Substitute(composedName.Child, localValues, false, isMemberOfEntity) as ILocalNameExpression,
                                      true, true, true, isMemberOfEntity);
    }

    private static IExpression Substitute(IAppliedFunctionExpression appliedFunction, IDictionary<string, int> localValues, bool validate, bool isMemberOfEntity)
    {
      AppliedFunctionExpression result;

      result = CreateExpression(ExpressionStructure.AppliedFunction) as AppliedFunctionExpression;
      result.FunctionName.Name = appliedFunction.FunctionName.Name;
      Substitute(appliedFunction.Arguments, result.Arguments, localValues, isMemberOfEntity);
      if (validate)
      {
        SetContextAndValidate(appliedFunction, result, isMemberOfEntity);
      }
      return result;
    }

    private static void Substitute(IExpressionCollection sourceExpressions, IExpressionCollection targetExpressions, IDictionary<string, int> localValues, bool isMemberOfEntity)
    {
      foreach (IExpression expression in sourceExpressions)
      {
        targetExpressions.Add(Substitute(expression, localValues, false, isMemberOfEntity));
      }
    }

    private static IConstantExpression Copy(IConstantExpression constantExpression, bool validate, bool isMemberOfEntity)
    {
      ConstantExpression result;

      result = CreateConstExpression() as ConstantExpression;
      result.TypeStructure = constantExpression.TypeStructure;
      result.Text = constantExpression.Text;

      if (validate)
      {
        SetContextAndValidate(constantExpression, result, isMemberOfEntity);
      }
      return result;
    }

    private static ISetExpression Copy(ISetExpression setExpression, bool validate, bool isMemberOfEntity)
    {
      SetExpression result;

      result = CreateExpression(ExpressionStructure.Set) as SetExpression;
      // Elements are copied with a null map, so a name inside a set is never substituted.
      Substitute(setExpression.Elements, result.Elements, (IDictionary<string, int>)null, isMemberOfEntity);

      if (validate)
      {
        SetContextAndValidate(setExpression, result, isMemberOfEntity);
      }
      return result;
    }

    private static IRangeExpression Copy(IRangeExpression rangeExpression, bool validate, bool isMemberOfEntity)
    {
      RangeExpression result;

      result = CreateExpression(ExpressionStructure.Range) as RangeExpression;
      // A null bound stays null, so an open-ended range copies as open-ended.
      result.MinValue = Copy(rangeExpression.MinValue, false, isMemberOfEntity);
      result.MaxValue = Copy(rangeExpression.MaxValue, false, isMemberOfEntity);

      if (validate)
      {
        SetContextAndValidate(rangeExpression, result, isMemberOfEntity);
      }
      return result;
    }

    private static IExpression Copy(IExpression expression, bool validate, bool isMemberOfEntity)
    {
      return Substitute(expression, (IDictionary<string, int>)null, validate, isMemberOfEntity);
    }

    /// <summary>
    /// Both contexts must be set before Validate, because validation resolves names against them.
    /// </summary>
    private static void SetContextAndValidate(IExpression source, Expression target, bool isMemberOfEntity)
    {
      target.SetDataModelContext(source.MainContext, isMemberOfEntity);
      target.SetDefinitionsContext(source.DefinitionsContext);
      target.Validate();
    }

    /// <summary>
    /// Builds Parent.Child. When the child is itself composed, the recursion folds the parent into
    /// the child's parent, so the tree stays left-nested. For example, a with b.c gives (a.b).c.
    /// </summary>
    private static ComposedName CreateComposedName(INameExpression parent, INameExpression child, 
                                                   bool fullCopy, bool setDefinitionsContext, bool validate, bool isMemberOfEntity)
    {
      ComposedName result;
      IComposedName composedExpression;

      result = CreateComposedName() as ComposedName;
      if (parent != null)
      {
        result.SetDataModelContext(parent.MainContext, isMemberOfEntity);
        if (setDefinitionsContext)
        {
          result.SetDefinitionsContext(parent.DefinitionsContext);
        }
      }
      
      if ((child != null) && (child.ExpressionStructure == ExpressionStructure.ComposedName))
      {
        composedExpression = child as IComposedName;
        // Inner levels set no definitions context and skip validation; only the outermost result
        // is validated.
        result.Parent = CreateComposedName(parent, composedExpression.Parent, fullCopy, false, false, isMemberOfEntity);
        if (fullCopy)
        {
          result.Child = CopyNameExpression(composedExpression.Child, false, isMemberOfEntity) as ILocalNameExpression;
        }
        else
        {
          result.Child = composedExpression.Child;
        }
      }
      else
      {
        if (fullCopy)
        {
          result.Parent = CopyNameExpression(parent, false, isMemberOfEntity);
          result.Child = CopyNameExpression(child, false, isMemberOfEntity) as ILocalNameExpression;
        }
        else
        {
          result.Parent = parent;
          result.Child = child as ILocalNameExpression;
        }
      }
      if (validate)
      {
        result.Validate();
      }
      return result;
    }
    
    private static INameExpression CreateCollectionMember(INameExpression array, IExpression index, 
                                                          bool fullCopy, bool setDefinitionsContext, bool validate, bool isMemberOfEntity)
    {
      CollectionMember result;
      ILocalNameExpression child;
      IComposedName composedName;

      // Indexing a composed name indexes its last part. For example, a.b with index i gives
      // a.(b[i]) rather than (a.b)[i].
      if ((array != null) && (array.ExpressionStructure == ExpressionStructure.ComposedName))
      {
        composedName = array as IComposedName;
        child = CreateCollectionMember(composedName.Child, index, fullCopy, false, false, isMemberOfEntity) as ILocalNameExpression;
        return CreateComposedName(composedName.Parent, child, fullCopy, setDefinitionsContext, validate, isMemberOfEntity);
      }
      else
      {
        result = CreateCollectionMember() as CollectionMember;
        if (array != null)
        {
          result.SetDataModelContext(array.MainContext, isMemberOfEntity);
          if (setDefinitionsContext)
          {
            result.SetDefinitionsContext(array.DefinitionsContext);
          }
        }
        if (fullCopy)
        {
          result.Collection = CopyNameExpression(array, false, isMemberOfEntity) as ILocalNameExpression;
          result.Index = Copy(index, false, isMemberOfEntity);
        }
        else
        {
          result.Collection = array as ILocalNameExpression;
          result.Index = index;
        }
        if (validate)
        {
          result.Validate();
        }

        return result;
      }
    }

    /// <summary> 
    /// Creates a new instance of <see cref="ICollectionMember"/>. 
    /// </summary>
    /// <returns>A new instance of <see cref="ICollectionMember"/>.</returns>
    public static ICollectionMember CreateCollectionMember()
    {
      return CreateExpression(ExpressionStructure.CollectionMember) as ICollectionMember;
    }
    
    /// <summary> 
    /// Creates a new instance of an expression that implements <see cref="ICollectionMember"/>. 
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The array member's index.</param>
    /// <returns>An expression containing a collection member of the
    ///          given array with the given index.</returns>
    public static INameExpression CreateCollectionMember(INameExpression array, IExpression index)
    {
      return CreateCollectionMember(array, index, true, true);
    }

    /// <summary> 
    /// Creates a new instance of an expression that implements <see cref="ICollectionMember"/>. 
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The array member's index.</param>
    /// <param name="fullCopy">True to perform a full clone of the array and index expressions.</param>
    /// <returns>An expression containing a collection member of the
    ///          given array with the given index.</returns>
    public static INameExpression CreateCollectionMember(INameExpression array, IExpression index, bool fullCopy, bool isMemberOfEntity)
    {
      return CreateCollectionMember(array, index, fullCopy, true, true, isMemberOfEntity);
    }

    internal static INameExpression CopyNameExpression(INameExpression expression, bool validate, bool isMemberOfEntity)
    {
      return Copy(expression, validate, isMemberOfEntity) as INameExpression;
    }

    /// <summary> 
    /// Creates an instance of an expression that implements <see cref="IComposedName"/>. 
    /// </summary>
    /// <returns>An expression that is a composed name.</returns>
    public static IComposedName CreateComposedName()
    {
      return CreateExpression(ExpressionStructure.ComposedName) as IComposedName;
    }

    /// <summary> 
    /// Creates an instance of an expression that implements <see cref="IConstantExpression"/>. 
    /// </summary>
    /// <returns>An expression that is a constant.</returns>
    public static IConstantExpression CreateConstExpression()
    {
      return CreateExpression(ExpressionStructure.Constant) as IConstantExpression;
    }

    /// <summary> 
    /// Creates an instance of an expression with a constant number value. 
    /// </summary>
    /// <param name="number">The numeric value.</param>
    /// <returns>An expression that is a numeric constant.</returns>
    public static IConstantExpression CreateConstExpression(decimal number)
    {
      IConstantExpression result;

      result = CreateConstExpression();
      result.TypeStructure = ConstantTypeStructure.Number;
      // Uses the invariant culture, like Substitute, so the decimal separator is the same in every
      // locale.
      result.Text = number.ToString(CultureInfo.InvariantCulture);
      
      return result;
    }

    /// <summary> 
    /// Creates an instance of an expression with a constant number value.  
    /// </summary>
    /// <param name="number">The numeric value.</param>
    /// <returns>An expression that is a numeric constant.</returns>
    /// <remarks>This version of the method is provided to avoid ambiguity errors with literal constant 
    /// parameter values. While literal number values will default to an int they are also compatible 
    /// with a decimal constant, resulting in the compiler having to determine which method to call.</remarks>
    public static IConstantExpression CreateConstExpression(int number)
    {
      IConstantExpression result;

      result = CreateConstExpression();
      result.TypeStructure = ConstantTypeStructure.Number;
      result.Text = number.ToString();

      return result;
    }

    /// <summary> 
    /// Creates an instance of an expression with either a string or an enumeration constant value. 
    /// </summary>
    /// <remarks> 
    /// For an enumeration, the constant value must be the name of an enumeration value variable. 
    /// </remarks>    
    /// <param name="text">The string or name of an enumeration variable value.</param>
    /// <returns>An expression that is a string or enumeration constant.</returns>
    public static IConstantExpression CreateConstExpression(string text)
    {
      IConstantExpression result;

      result = CreateConstExpression();
      result.TypeStructure = ConstantTypeStructure.String;
      result.Text = text;

      return result;
    }

    /// <summary> 
    /// Creates (atomic) name expression, the name it has to contain is given as a string. 
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>A named expression containing the given name.</returns>
    public static IAtomicNameExpression CreateNameExpression(string name)
    {
      IAtomicNameExpression result;

      result = CreateExpression(ExpressionStructure.Name) as IAtomicNameExpression;
      result.Name = name;

      return result;
    }

    internal static INameExpression CreateComposedExpression(INameExpression parent, INameExpression child, bool fullCopy)
    {
      return CreateComposedExpression(parent, child, fullCopy, true, true, true);
    }

    internal static INameExpression CreateComposedExpression(INameExpression parent, INameExpression child, 
                                                             bool fullCopy, bool setDefinitionsContext, bool validate, bool isMemberOfEntity)
    {
      ComposedName result;

      // With no parent, the child alone is the result, copied or returned as the same instance.
      if (parent == null)
      {
        if (fullCopy)
        {
          return Copy(child, validate, isMemberOfEntity) as INameExpression;
        }
        else
        {
          if (validate)
          {
            (child as Expression).Validate();
          }
          return child;
        }
      }
      else
      {
        // When validate is true the result is validated twice, once inside CreateComposedName and
        // once here.
        result = CreateComposedName(parent, child, fullCopy, setDefinitionsContext, validate, isMemberOfEntity);
        if (validate)
        {
          result.Validate();
        }
        return result;
      }
    }

    /// <summary> 
    /// Creates an expression for a composed name. 
    /// </summary>
    /// <param name="parent">The parent node of the reference.</param>
    /// <param name="child">The child node of the reference.</param>
    /// <returns>A named expression that is the composed name.</returns>
    public static INameExpression CreateComposedExpression(INameExpression parent, INameExpression child)
    {
      return CreateComposedExpression(parent, child, true);
    }
  }
}
