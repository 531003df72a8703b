using System;
using System.Globalization;
using PritaNor.Blaise.Meta.Model;
using L = PritaNor.Blaise.Layout.Expressions;
using LayoutExpressionParser = PritaNor.Blaise.Layout.ExpressionParser.ExpressionParser;

namespace PritaNor.Blaise.Meta.Parsing
{
  /// <summary>
  /// Parses the text of a meta language expression (a daybatch select expression, for instance)
  /// against a datamodel. The text is read by the expression grammar of Layout.ExpressionParser, which knows the same
  /// operators, names, numbers and quoted strings; its tree is rebuilt from the datamodel's own
  /// expression classes and validated there, so names resolve to the model's fields, block fields
  /// and enumeration categories.
  /// </summary>
  public class MetaParser
  {
    /// <summary>
    /// False, with a null expression, for text that does not parse, holds what is not taken
    /// over here (IF-THEN-ELSE, method calls, indexes) or names nothing in the model.
    /// </summary>
    public bool ParseExpression(IDataModel model, string text, out IExpression ex)
    {
      ex = null;
      if (model == null || string.IsNullOrEmpty(text))
      {
        return false;
      }
      // Validation gives the categories their codes and the names their definitions, as
      // PreparedDatamodelCreator does before it converts a model.
      if (!model.IsValidated)
      {
        model.Validate();
      }
      try
      {
        ex = Convert(model.Definitions, LayoutExpressionParser.ParseBooleanExpression(text));
      }
      catch (ArgumentException)
      {
        // The lexer and parser of Layout.ExpressionParser throw this for text they cannot read.
        ex = null;
      }
      if (ex == null || !ex.IsWellDefined)
      {
        ex = null;
        return false;
      }
      return true;
    }

    private static IExpression Convert(IMetaDefinitionCollection definitions, L.Expression source)
    {
      if (source is L.AppliedFunctionExpression)
      {
        var function = (L.AppliedFunctionExpression)source;
        var result = (IAppliedFunctionExpression)definitions.CreateExpression(ExpressionStructure.AppliedFunction);
        result.FunctionName.Name = function.FunctionName;
        foreach (L.Expression argument in function.Arguments)
        {
          IExpression converted = Convert(definitions, argument);
          if (converted == null)
          {
            return null;
          }
          result.Arguments.Add(converted);
        }
        return result;
      }
      if (source is L.IntegerConstantExpression)
      {
        return Constant(definitions, ConstantTypeStructure.Number, ((L.IntegerConstantExpression)source).Value.ToString(CultureInfo.InvariantCulture));
      }
      if (source is L.SerializedValue)
      {
        return Constant(definitions, ConstantTypeStructure.String, ((L.SerializedValue)source).ValueAsString);
      }
      if (source is L.BooleanConstantExpression)
      {
        return Constant(definitions, ConstantTypeStructure.Boolean, ((L.BooleanConstantExpression)source).Value.ToString());
      }
      if (source is L.AtomicNameExpression)
      {
        return Name(definitions, ((L.AtomicNameExpression)source).Name);
      }
      if (source is L.ComposedNameExpression)
      {
        // Parent.Child: the child is an atomic name that the validation looks up in the parent's block.
        var composed = (L.ComposedNameExpression)source;
        var parent = Convert(definitions, composed.Parent) as INameExpression;
        var result = (IComposedName)definitions.CreateExpression(ExpressionStructure.ComposedName);
        result.Child = Name(definitions, composed.Child);
        result.Parent = parent;
        return parent == null ? null : result;
      }
      return null;
    }

    private static IAtomicNameExpression Name(IMetaDefinitionCollection definitions, string text)
    {
      var name = (IAtomicNameExpression)definitions.CreateExpression(ExpressionStructure.Name);
      name.Name = text;
      return name;
    }

    private static IExpression Constant(IMetaDefinitionCollection definitions, ConstantTypeStructure typeStructure, string text)
    {
      var constant = (IConstantExpression)definitions.CreateExpression(ExpressionStructure.Constant);
      constant.TypeStructure = typeStructure;
      constant.Text = text;
      return constant;
    }
  }
}
