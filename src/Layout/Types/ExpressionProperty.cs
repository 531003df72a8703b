/*
 * A predicate-checked property whose value is an Expression. The expression must type-check in the
 * context given by an IProvideTypeContext and yield the expected type, or a type that the expected
 * type's TypeConverter can convert from. Each constructor hands the base a validation lambda built
 * from IsValidExpression, optionally combined with an extra predicate or suspended until
 * isCompleteContext reports the context ready. TryEval runs the expression and converts the result
 * to ExpectedType, and Validator reports the same check as a ValidationResult with a message.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types {
	public class ExpressionProperty: PredicateProperty<Expression> {
		private IProvideTypeContext _contextProvider;
		public IProvideTypeContext ContextProvider {
			get {
				return _contextProvider;
			}
		}
		private Type _expectedType;
		public Type ExpectedType {
			get {
				return _expectedType;
			}
		}

		/// <summary>
		/// Expression properties are never styled, parameterised or conditional; empty is allowed
		/// unless a constructor overrides it.
		/// </summary>
		private void InitSettings(Type expectedType) {
			IsStyleable=false;
			IsParameterizable=false;
			IsConditionalValueAllowed=false;
			IsEmptyAllowed=true;
		}

		public ExpressionProperty(IProvideTypeContext contextprovider, Type expectedType)
			:base(x=>IsValidExpression(x, contextprovider, expectedType)) {
			InitSettings(expectedType);
			if (contextprovider==null) {
				throw new ArgumentNullException("contextprovider");
			}
			this._contextProvider=contextprovider;
			this._expectedType=expectedType;
		}

		/// <summary>
		/// A property created with a starting value must keep one, so empty is disallowed here.
		/// </summary>
		public ExpressionProperty(IProvideTypeContext contextprovider, Type expectedType, Expression value)
			:base(x=>IsValidExpression(x, contextprovider, expectedType), value) {
			InitSettings(expectedType);
			IsEmptyAllowed=false;
			if (contextprovider==null) {
				throw new ArgumentNullException("contextprovider");
			}
			this._contextProvider=contextprovider;
			this._expectedType=expectedType;
		}

		/// <summary>
		/// While isCompleteContext returns false every value passes, so expressions can be entered
		/// before their context is ready. Once the context is complete, both the type check and the
		/// predicate must hold.
		/// </summary>
		public ExpressionProperty(IProvideTypeContext contextprovider, Type expectedType, Predicate<Expression> predicate, Predicate<IProvideTypeContext> isCompleteContext)
			:base(x=>((!isCompleteContext(contextprovider)) || (IsValidExpression(x, contextprovider, expectedType) && predicate(x)))) {
			InitSettings(expectedType);
			if (contextprovider==null) {
				throw new ArgumentNullException("contextprovider");
			}
			if (predicate==null) {
				throw new ArgumentNullException("predicate");
			}
			this._contextProvider=contextprovider;
			this._expectedType=expectedType;
		}

		public ExpressionProperty(IProvideTypeContext contextprovider, Type expectedType, Predicate<IProvideTypeContext> isCompleteContext)
			:base(x=>((!isCompleteContext(contextprovider)) || (IsValidExpression(x, contextprovider, expectedType)))) {
			InitSettings(expectedType);
			if (contextprovider==null) {
				throw new ArgumentNullException("contextprovider");
			}
			if (isCompleteContext==null) {
				throw new ArgumentNullException("isCompleteContext");
			}
			this._contextProvider=contextprovider;
			this._expectedType=expectedType;
		}

		/// <summary>
		/// A null expression counts as valid. With expectedType int, an expression of type string
		/// passes because int's converter can convert from string, while a type with no such
		/// converter fails. A null expectedType accepts any expression that type-checks.
		/// </summary>
		internal static bool IsValidExpression(Expression value, IProvideTypeContext contextprovider, Type expectedType) {
			if (value==null) {
				return true;
			}
			if (contextprovider==null) {
				return false;
			}
			ITypeContext context=contextprovider.GetTypeContext();
			Type resultType;
			string errormessage;
			if (value.IsValid(context, out resultType, out errormessage)) {
				if ((expectedType!=null) && (resultType!=expectedType) && (!TypeDescriptor.GetConverter(expectedType).CanConvertFrom(resultType))) {
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only when evaluation succeeds with a non-null result that is ExpectedType
		/// or converts to it. The message keeps the nil text for a null expression, and otherwise
		/// holds the evaluator's or the conversion's message; a null result returns false.
		/// </summary>
		public bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message) {
			result=null;
			message="Cannot evaluate nil expression";
			if (this.TypedValue!=null) {
				if (this.TypedValue.TryEval(context, propertyEvaluator, out result, out message)) {
					bool typematch=false;
					if (result!=null) {
						Type resultType=result.GetType();
						typematch=(this.ExpectedType==null) ||(resultType==this.ExpectedType);
						if (!typematch) {
							TypeConverter converter=TypeDescriptor.GetConverter(this.ExpectedType);
							if (converter.CanConvertFrom(resultType)) {
								// Conversion can still throw for a value whose type the converter
								// accepts but whose content it rejects, such as the string abc for
								// int. That case returns false with the exception text.
								try {
									result=converter.ConvertFrom(result);
									typematch=true;
								} catch (Exception e) {
									message="Convert failed: "+e.Message;
								}
							} else {
								message="Value as incorrect type";
							}
						}
					}
					return typematch;
				}
			}
			return false;
		}

		/// <summary>
		/// Each read builds a new delegate, which reads ExpectedType at call time.
		/// </summary>
		public Func<Expression, ValidationResult> Validator {
			get {
				return x=>GetValidationResult(x, this._contextProvider, this.ExpectedType);
			}
		}

		/// <summary>
		/// Makes the same checks as IsValidExpression, but each failure carries a message. When the
		/// expression fails to type-check, its own error text is passed through.
		/// </summary>
		internal static ValidationResult GetValidationResult(Expression value, IProvideTypeContext contextprovider, Type expectedType) {
			if (value==null) {
				return new ValidationResult();
			}
			if (contextprovider==null) {
				return new ValidationResult("No context provider");
			}
			ITypeContext context=contextprovider.GetTypeContext();
			Type resultType;
			string errormessage;
			if (value.IsValid(context, out resultType, out errormessage)) {
				if ((expectedType!=null) && (resultType!=expectedType) && (!TypeDescriptor.GetConverter(expectedType).CanConvertFrom(resultType))) {
					return new ValidationResult("Expression does not have expected type");
				}
				return new ValidationResult();
			}
			return new ValidationResult(errormessage);
		}
	}
}
