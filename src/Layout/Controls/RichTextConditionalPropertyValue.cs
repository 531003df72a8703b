/*
 * Rich-text versions of conditional and expression property values. The two Create overloads
 * choose which value class to build, so a RichText property keeps its rich-text subclasses when
 * values are copied or rebuilt. Simple and constant values go to the base class. The expression
 * value can hold one evaluated result, stored by SetRichText. Eval and TryEval return that stored
 * result only while its rich text is parsed, and otherwise evaluate the expression again.
 */
using System;

using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class RichTextConditionalPropertyValue : ConditionalPropertyValue<RichText>
	{
		internal RichTextConditionalPropertyValue(Property<RichText> parent, IProvideTypeContext typecontext, ConditionalPropertyValue<RichText> other) : base(parent, typecontext, other) { }

		internal RichTextConditionalPropertyValue(Property<RichText> parent, IProvideTypeContext typecontext, Expression condition) : base(parent, typecontext, condition) { }

		internal RichTextConditionalPropertyValue(Property<RichText> parent, IProvideTypeContext typecontext, ConditionalExpression expression) : base(parent, typecontext, expression) { }

		/// <summary>
		/// A null input throws. A simple value is handled by the base class, an expression value
		/// becomes a rich-text expression value, and any other value is passed on as a conditional
		/// value.
		/// </summary>
		protected internal override PropertyValue Create(PropertyValue other)
		{
			if (other == null) throw new ArgumentNullException("other");

			if (other is SimplePropertyValue)
			{
				return base.Create(other);
			}

			if (other is ExpressionPropertyValue)
			{
				return new RichTextExpressionPropertyValue(this.TypedParent, _typecontextProvider, other as ExpressionPropertyValue<RichText>);
			}

			return new RichTextConditionalPropertyValue(this.TypedParent, _typecontextProvider, other as ConditionalPropertyValue<RichText>);
		}

		/// <summary>
		/// A null input throws. A conditional expression yields a conditional value, a constant
		/// yields the base class's simple value, and every other expression yields a rich-text
		/// expression value.
		/// </summary>
		protected internal override PropertyValue Create(Expression definition)
		{
			if (definition == null) throw new ArgumentNullException("definition");

			if (definition is ConditionalExpression)
			{
				return new RichTextConditionalPropertyValue(this.TypedParent, _typecontextProvider, definition as ConditionalExpression);
			}

			if (definition is ConstantExpression)
			{
				return base.Create(definition);
			}

			return new RichTextExpressionPropertyValue(this.TypedParent, _typecontextProvider, definition);
		}
	}

		public class RichTextExpressionPropertyValue : ExpressionPropertyValue<RichText>
		{
			/// <summary>
			/// Holds the result stored by SetRichText; it is null until then.
			/// </summary>
			private SimplePropertyValue _value;

			internal RichTextExpressionPropertyValue(Property<RichText> parent, IProvideTypeContext typecontext, Expression definition) : base(parent, typecontext, definition) { }

			internal RichTextExpressionPropertyValue(Property<RichText> parent, IProvideTypeContext typecontext, ExpressionPropertyValue<RichText> other) : base(parent, typecontext, other) { }

			/// <summary>
			/// Null when nothing is stored yet or when the stored value is not a RichText.
			/// </summary>
			public RichText RichText
			{
				get
				{
					if (_value != null)
						return (_value.Value as RichText);
					return null;
				}
			}

			/// <summary>
			/// Evaluates once through TryEval and keeps whatever result it returns; the message is
			/// discarded.
			/// </summary>
			public void SetRichText(IContext context, PropertyEvaluator propertyEvaluator)
			{
				string ignoreMessage;

				this.TryEval(context, propertyEvaluator, out _value, out ignoreMessage);
			}

			/// <summary>
			/// The stored value is returned only when it is a parsed RichText. Otherwise the base
			/// evaluation runs on each call, and its result is not stored.
			/// </summary>
			public override SimplePropertyValue Eval(IContext context, PropertyEvaluator propertyEvaluator)
			{
				if (_value != null)
				{
					RichText rtValue = this.RichText;

					if (rtValue != null && rtValue.IsParsed)
					{
						return _value;
					}
				}

				return base.Eval(context, propertyEvaluator);
			}

			/// <summary>
			/// Applies the same rule as Eval: on a hit it returns the stored value with a null
			/// message and true.
			/// </summary>
			public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message)
			{
				if (_value != null)
				{
					RichText rtValue = this.RichText;

					if (rtValue != null && rtValue.IsParsed)
					{
						result = _value;
						message = null;
						return true;
					}
				}

				return base.TryEval(context, propertyEvaluator, out result, out message);

			}
		}
	
}
