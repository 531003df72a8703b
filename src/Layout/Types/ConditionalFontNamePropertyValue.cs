/*
 * Represents a font-name property value that picks its Then or Else value by evaluating a
 * condition against a context. The Create overloads turn other values or expressions into
 * font-name variants: SimpleFontNamePropertyValue for plain values, and this class for
 * conditionals. The static helpers walk nested conditionals down to a simple leaf to read its font
 * definition or combined font name, or to clear the combined names.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
	public class ConditionalFontNamePropertyValue : ConditionalPropertyValue<string>
	{
		internal ConditionalFontNamePropertyValue(FontNameProperty parent, IProvideTypeContext typecontext, ConditionalPropertyValue<string> other) : base(parent, typecontext, other)
		{
		}

		internal ConditionalFontNamePropertyValue(FontNameProperty parent, IProvideTypeContext typecontext, ConditionalExpression condition) : base(parent, typecontext, condition)
		{
		}

		/// <summary>
		/// Maps an existing value to its font-name counterpart under the same parent. Simple values
		/// become SimpleFontNamePropertyValue, expression values give null, and anything else is
		/// copied as a conditional sharing this instance's type context provider.
		/// </summary>
		protected internal override PropertyValue Create(PropertyValue other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			if (other is SimplePropertyValue)
			{
				return new SimpleFontNamePropertyValue(TypedParent as FontNameProperty, other as SimplePropertyValue<string>);
			}
			if (other is ExpressionPropertyValue)
			{
				return null;
			}
			return new ConditionalFontNamePropertyValue(TypedParent as FontNameProperty, this._typecontextProvider, other as ConditionalPropertyValue<string>);
		}

		/// <summary>
		/// Serialized values become simple font-name values and conditional expressions become
		/// nested conditionals; any other expression type throws ArgumentException.
		/// </summary>
		protected internal override PropertyValue Create(Expression definition)
		{
			if (definition == null)
			{
				throw new ArgumentNullException("definition");
			}
			if (definition is SerializedValue)
			{
				return new SimpleFontNamePropertyValue(TypedParent as FontNameProperty, definition as SerializedValue);
			}
			if (definition is ConditionalExpression)
			{
				return new ConditionalFontNamePropertyValue(TypedParent as FontNameProperty, this._typecontextProvider, definition as ConditionalExpression);
			}
			throw new System.ArgumentException("ConditionalFontNamePropertyValue.Create: Unexpected definition");
		}

		/// <summary>
		/// The Then branch is taken only when a context is given, the condition is valid, and
		/// TryEval succeeds with a bool true. A null context, an invalid condition, a failed
		/// evaluation, a non-bool result or false all select Else. The chosen branch is resolved
		/// through the static overload, which recurses into nested conditionals.
		/// </summary>
		internal StyleableFontDefinition GetFontDefinition(IContext context, PropertyEvaluator propertyEvaluator)
		{
			bool flag = context != null && IsConditionValid;
			object result = null;
			if (flag)
			{
				string text;
				flag = Condition.TryEval(context, propertyEvaluator, out result, out text);
				flag = (flag && result is bool);
			}
			if (flag && (bool) result)
			{
				return GetFontDefinition(context, propertyEvaluator, ThenValue);
			}
			return GetFontDefinition(context, propertyEvaluator, ElseValue);
		}

		/// <summary>
		/// Chooses the branch exactly as GetFontDefinition does, then reads the combined font name
		/// from that branch.
		/// </summary>
		internal string GetCombinedFontName(IContext context, PropertyEvaluator propertyEvaluator)
		{
			bool flag = context != null && IsConditionValid;
			object result = null;
			if (flag)
			{
				string text;
				flag = Condition.TryEval(context, propertyEvaluator, out result, out text);
				flag = (flag && result is bool);
			}
			if (flag && (bool) result)
			{
				return GetCombinedFontName(context, propertyEvaluator, ThenValue);
			}
			return GetCombinedFontName(context, propertyEvaluator, ElseValue);
		}

		/// <summary>
		/// Returns null for a null value or for any value that is neither a conditional nor a
		/// simple font-name value.
		/// </summary>
		internal static StyleableFontDefinition GetFontDefinition(IContext context, PropertyEvaluator propertyEvaluator, PropertyValue value)
		{
			ConditionalFontNamePropertyValue conditionalFontNamePropertyValue = value as ConditionalFontNamePropertyValue;
			if (conditionalFontNamePropertyValue != null)
			{
				return conditionalFontNamePropertyValue.GetFontDefinition(context, propertyEvaluator);
			}
			SimpleFontNamePropertyValue simpleFontNamePropertyValue = value as SimpleFontNamePropertyValue;
			if (simpleFontNamePropertyValue != null)
			{
				return simpleFontNamePropertyValue.FontDefinition;
			}
			return null;
		}

		internal static string GetCombinedFontName(IContext context, PropertyEvaluator propertyEvaluator, PropertyValue value)
		{
			ConditionalFontNamePropertyValue conditionalFontNamePropertyValue = value as ConditionalFontNamePropertyValue;
			if (conditionalFontNamePropertyValue != null)
			{
				return conditionalFontNamePropertyValue.GetCombinedFontName(context, propertyEvaluator);
			}
			SimpleFontNamePropertyValue simpleFontNamePropertyValue = value as SimpleFontNamePropertyValue;
			if (simpleFontNamePropertyValue != null)
			{
				return simpleFontNamePropertyValue.CombinedFontName;
			}
			return null;
		}

		/// <summary>
		/// For a conditional, only the Then branch is inspected, recursively, so a combined name
		/// stored only under Else gives false.
		/// </summary>
		internal static bool HasCombinedFontName(PropertyValue value)
		{
			ConditionalFontNamePropertyValue conditionalFontNamePropertyValue = value as ConditionalFontNamePropertyValue;
			if (conditionalFontNamePropertyValue != null)
			{
				return HasCombinedFontName(conditionalFontNamePropertyValue.ThenValue);
			}
			SimpleFontNamePropertyValue simpleFontNamePropertyValue = value as SimpleFontNamePropertyValue;
			return simpleFontNamePropertyValue != null && !string.IsNullOrEmpty(simpleFontNamePropertyValue.CombinedFontName);
		}

		/// <summary>
		/// Unlike HasCombinedFontName, this walks both branches, so every simple leaf in the tree
		/// has its combined name cleared.
		/// </summary>
		internal static void DeleteCombinedFontNames(PropertyValue value)
		{
			ConditionalFontNamePropertyValue conditionalFontNamePropertyValue = value as ConditionalFontNamePropertyValue;
			if (conditionalFontNamePropertyValue != null)
			{
				DeleteCombinedFontNames(conditionalFontNamePropertyValue.ThenValue);
				DeleteCombinedFontNames(conditionalFontNamePropertyValue.ElseValue);
				return;
			}
			SimpleFontNamePropertyValue simpleFontNamePropertyValue = value as SimpleFontNamePropertyValue;
			if (simpleFontNamePropertyValue != null)
			{
				simpleFontNamePropertyValue.CombinedFontName = null;
			}
		}
	}
}
