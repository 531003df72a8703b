/*
 * Evaluates a property's expression to a typed value of T. It checks once whether the expression
 * can produce a T and caches that answer. When the expression yields a value of another type, the
 * value is converted through the TypeDescriptor converter registered for T. Eval never reports
 * failure: it falls back to the parent's default value. TryEval reports failure through its return
 * value and a message.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.Types
{
	public class ExpressionPropertyValue<T> : ExpressionPropertyValue
	{
		/// <summary>
		/// The `as` cast yields null when the parent is not a Property&lt;T&gt;, and Eval and
		/// TryEval pass it on unchecked.
		/// </summary>
		internal Property<T> TypedParent { get { return _parent as Property<T>; } }

		protected internal ExpressionPropertyValue(Property<T> parent, IProvideTypeContext typecontext, Expressions.Expression definition)
			: base(parent, typecontext, definition)
		{ }

		protected internal ExpressionPropertyValue(Property<T> parent, IProvideTypeContext typecontext, ExpressionPropertyValue<T> other)
			: base(parent, typecontext, other)
		{ }

		public override bool IsValid
		{
			get
			{
				// The check runs on the first read and its result is cached. The internal setter
				// can overwrite that cached answer directly.
				if (!_isValid.HasValue)
				{
					// AllowConvertFromString is passed through so the check can accept an
					// expression of another type that the parent permits to be converted from a
					// string.
					_isValid = ExpressionPropertyValue.IsValidExpression(_typecontextProvider, Definition, typeof(T), out _errormessage, AllowConvertFromString);
				}
				return _isValid.Value;
			}
			internal set
			{
				_isValid = value;
			}
		}

		protected bool AllowConvertFromString => _parent.AllowConvertFromString;

		public override SimplePropertyValue Eval(IContext context, PropertyEvaluator propertyEvaluator)
		{
			// This default is returned whenever the context is null, the expression is invalid,
			// the result is null or conversion fails.
			var result = TypedParent.DefaultValue;

			if (context != null && IsValid)
			{
				var value = Definition.Eval(context, propertyEvaluator);
				if (value != null)
				{
					var ok = true;
					// Pepare for manual type cast
					if (value.GetType() != typeof(T))
					{
						// For example, if T is GridUnit and the expression yields the string "2*",
						// GridUnitConverter accepts strings and produces a Star unit with value 2.
						var converter = TypeDescriptor.GetConverter(typeof(T));
						if (converter.CanConvertFrom(value.GetType()))
						{
							try
							{
								value = converter.ConvertFrom(value);
							}
							catch
							{
								// A throwing conversion is swallowed, so the default value is
								// kept.
								ok = false;
							}
						}
						else
						{
							ok = false;
						}
					}
					if (ok)
					{
						result = (T)value;
					}
				}
			}
			return new SimplePropertyValue<T>(TypedParent, result);
		}


		public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message)
		{
			// Unlike Eval, TryEval checks neither the context nor IsValid; it relies on
			// Definition.TryEval to report problems.
			result = null;
			var ok = Definition.TryEval(context, propertyEvaluator, out var value, out message);

			if (ok && value != null)
			{
				if (value.GetType() != typeof(T))
				{
					var converter = TypeDescriptor.GetConverter(typeof(T));
					if (converter.CanConvertFrom(value.GetType()))
					{
						try
						{
							value = converter.ConvertFrom(value);
						}
						catch
						{
							ok = false;
						}
					}
					else
					{
						ok = false;
					}
					if (!ok)
					{
						// The message from the expression is replaced only when conversion fails.
						message = "Type mismatch";
					}
				}

				if (ok)
				{
					result = new SimplePropertyValue<T>(TypedParent, (T)value);
				}
			}

			// This returns true with a null result when the expression succeeds but yields null.
			return ok;
		}
	}
}
