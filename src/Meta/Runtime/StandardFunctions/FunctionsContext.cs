/*
 * Maps an applied function expression from the model to a FunctionIdentifier and returns the
 * stored information for an identifier. Name lookup tries three sources in a fixed order: names
 * with exactly one identifier, then names resolved from argument types, then "IN", "=" and "<>",
 * which are handled here by inspecting the arguments. The three lookup tables are static and built
 * once, when the type is first used.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;
using IAppliedFunctionExpression = PritaNor.Blaise.Meta.Model.IAppliedFunctionExpression;
using ExpressionStructure = PritaNor.Blaise.Meta.Model.ExpressionStructure;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  public static class FunctionsContext
  {
    #region Public methods

    /// <summary>
    /// Returns the function identifer for an applied function expression.
    /// </summary>
    /// <param name="appliedFunction">
    /// An applied function expression to get the function identifier for.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="appliedFunction"/> is a null reference.</exception>
    /// <returns>
    /// The function identifier of the specified function expression.
    /// </returns>
    /// <example>The function id of <c>7 + 2</c> is <see cref="FunctionIdentifier.PlusInt"/>.
    /// </example>
    /// <example>The function id of <c>"john" + " " + "doe"</c> is <see cref="FunctionIdentifier.PlusString"/>.
    /// </example>
    /// <example>The function id of <c>(Test.Name &lt; "doe") AND (Test.Name > "doe")</c> 
    /// both the AND and comparition operations will return <see cref="FunctionIdentifier.And"/>
    /// and <see cref="FunctionIdentifier.Less"/> repectively.
    /// </example>
    public static FunctionIdentifier GetFunctionIdentifier(IAppliedFunctionExpression appliedFunction)
    {
      // The first matching source wins. A name that appears in the direct map is therefore never
      // examined by the argument-type or custom logic below.
      if (appliedFunction == null) throw new ArgumentNullException("appliedFunction");
      var functionName = appliedFunction.FunctionName.Name;

      if (_directMappedFunctions.IsMapped(functionName))
        return _directMappedFunctions.GetIdentifier(functionName);

      if (_argumentypeMappedFunctions.IsMapped(functionName))
        return _argumentypeMappedFunctions.GetIdentifier(appliedFunction);

      // The custom names are compared case-insensitively, so "in" and "In" are treated the same as
      // "IN".
      if (IsCustomFunction(functionName))
        return GetCustomFunction(appliedFunction);

      throw new ArgumentException("Could not find function identifier for " + appliedFunction.ToString());
    }

    /// <summary>
    /// Returns null for an identifier with no registered entry, since the collection returns null
    /// for missing keys.
    /// </summary>
    public static IBaseFunctionInformation GetFunctionInfo(FunctionIdentifier functionID)
    {
      return _functionInformationCollection.GetInfo(functionID);
    }

    #endregion

    #region Private members

    private static bool IsCustomFunction(string functionName)
    {
      return StringComparer.OrdinalIgnoreCase.Equals(functionName, "IN") ||
             StringComparer.OrdinalIgnoreCase.Equals(functionName, "=") ||
             StringComparer.OrdinalIgnoreCase.Equals(functionName, "<>");
    }

    /// <summary>
    /// Requires at least one argument. After "IN" is split off, only "=" or "&lt;&gt;" can arrive
    /// here, so anything other than "=" is treated as "&lt;&gt;".
    /// </summary>
    private static FunctionIdentifier GetCustomFunction(IAppliedFunctionExpression appliedFunction)
    {
      var functionName = appliedFunction.FunctionName.Name;

      if (StringComparer.OrdinalIgnoreCase.Equals(functionName, "IN"))
        return GetInFunction(appliedFunction);

      var typeResultsInBlockOperation = false;
      // A Name type counts as a block comparison when it has a BlockType or when its DefinedType
      // is a Block. For example, comparing two block fields with "=" gives EqualBlock, while 7 = 2
      // gives Equal.
      switch (appliedFunction.Arguments[0].BlaiseType.TypeStructure)
      {
        case TypeStructure.Block:
          typeResultsInBlockOperation = true;
          break;
        case TypeStructure.Name:
          // Relies on every argument with TypeStructure.Name implementing INameType.
          var nameType = appliedFunction.Arguments[0].BlaiseType as INameType;
          typeResultsInBlockOperation = (nameType.BlockType != null);
          if (!typeResultsInBlockOperation)
            typeResultsInBlockOperation =
              nameType.DefinedType.TypeStructure == TypeStructure.Block;
          break;
      }

      if (typeResultsInBlockOperation)
      {
        return StringComparer.OrdinalIgnoreCase.Equals(functionName, "=")
                 ? FunctionIdentifier.EqualBlock
                 : FunctionIdentifier.NotEqualBlock;
      }

      return StringComparer.OrdinalIgnoreCase.Equals(functionName, "=")
               ? FunctionIdentifier.Equal
               : FunctionIdentifier.NotEqual;
    }

    private static FunctionIdentifier GetInFunction(IAppliedFunctionExpression appliedFunction)
    {
      // If the right-hand operand is not a set expression, the result is InSet without looking at
      // the left operand.
      if (appliedFunction.Arguments[1].ExpressionStructure == ExpressionStructure.Set)
      {
        var valueSource = appliedFunction.Arguments[0].BlaiseType as IValueType;
        if (valueSource != null)
          switch (valueSource.GetValueType().DataType)
          {
            case DataType.Enumeration:
              if (
                ExpressionConverter.IsRangeExpression(appliedFunction.Arguments[1] as ISetExpression))
                return FunctionIdentifier.InEnumRange;

              return FunctionIdentifier.InSet;
            case DataType.String:
              // A String operand becomes InStringRange only when the runtime class name of the
              // expression contains "manipula" in any case. Otherwise it falls through to the
              // exception below, as does any left operand that is not an IValueType.
              if (appliedFunction.GetType().FullName.ToLower().Contains("manipula"))
                return FunctionIdentifier.InStringRange;
              break;
            case DataType.Integer:
            case DataType.Real:
              return FunctionIdentifier.InNumberRange;
          }
        throw new ArgumentException("Argument of IN has incorrect type " + appliedFunction.ToString());
      }
      else
      {
        return FunctionIdentifier.InSet;
      }
    }

    #region Member fields

    /// <summary>
    /// Static readonly fields are created once, when the type is initialized, so the
    /// FunctionInformationCollection constructor and its CheckFunctions call run a single time for
    /// the whole process.
    /// </summary>
    private static readonly DirectMappedFunctionInformationCollection
      _directMappedFunctions = new DirectMappedFunctionInformationCollection();

    private static readonly TypeFunctionInformationCollection
      _argumentypeMappedFunctions = new TypeFunctionInformationCollection();

    private static readonly FunctionInformationCollection _functionInformationCollection =
      new FunctionInformationCollection();

    #endregion  

    #endregion
  }
}
