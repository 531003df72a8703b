/*
 * Implements the typed property: it keeps the default value and three value slots, one each for
 * simple, conditional and expression values, and fills in the abstract operations of Property.
 * Setting a conditional or expression value clears the other slots, while GetSimpleValue clears
 * the conditional and expression slots, so whichever slot is non-null decides the mode. When a
 * conditional or expression value is evaluated, the result is cached in the simple slot without
 * leaving that mode. TypedValue reads that cache until ClearComputedValue drops it. Validation
 * checks constants against T, conditions through ConditionalPropertyValue, and other expressions
 * through ExpressionPropertyValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
    public class Property<T> : Property
    {
        /// <summary>
        /// Starts in simple mode holding default(T), which is marked as the initial value.
        /// </summary>
        public Property()
        {
            Init();
            SetTypedExplicit(default(T), true);
        }

        /// <summary>
        /// The default is cloned when the value is ICloneable, so the default keeps its own copy
        /// apart from the explicit value set from the same object.
        /// </summary>
        public Property(T value)
        {
            Init();
            if (value is ICloneable)
            {
                _defaultValue = (T) (value as ICloneable).Clone();
            }
            else
            {
                _defaultValue = value;
            }
            SetTypedExplicit(value, true);
        }

        /// <summary>
        /// Init resets _defaultValue, so the value constructor must assign the default after
        /// calling it.
        /// </summary>
        private void Init()
        {
            this.Name = "Property";
            this.IsStyleable = true;
            this.IsCurrentable = false;
            _defaultValue = default(T);
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        internal T DefaultValue
        {
            get { return _defaultValue; }
        }

        /// <summary>
        /// Slots for the three modes. Setting a conditional or expression value nulls the other two
        /// slots, but _simpleValue may also hold a result cached by Eval or TryEval while
        /// _conditionalValue or _expressionValue is set.
        /// </summary>
        private SimplePropertyValue<T> _simpleValue = null;
        private ConditionalPropertyValue<T> _conditionalValue = null;
        private ExpressionPropertyValue<T> _expressionValue = null;
        private T _defaultValue;

        protected internal SimplePropertyValue<T> SimpleValue
        {
            get { return _simpleValue; }
        }

        /// <summary>
        /// In conditional or expression mode with no cached result, this evaluates through TryEval
        /// with the provider's context, and TryEval caches a successful result so later reads skip
        /// evaluation. When evaluation gives no value, the cached simple value and then
        /// DefaultValue are returned.
        /// </summary>
        public T TypedValue
        {
            get
            {
                if (this.UseConditionalValue || this.UseExpression)
                {
                    if (IsEvaluationNeeded)
                    {
                        SimplePropertyValue simpleValue;
                        string message;

                        this.TryEval(GetContext(), new PropertiesObjectPropertyEvaluator(), out simpleValue, out message);
                        if (simpleValue != null)
                        {
                            return (simpleValue as SimplePropertyValue<T>).TypedValue;
                        }
                    }
                }
                
                if (_simpleValue != null)
                {
                    return _simpleValue.TypedValue;
                }

                return this.DefaultValue;
            }
            // Assigning goes through GetSimpleValue, which switches the property to simple mode.
            set
            {
                (GetSimpleValue() as SimplePropertyValue<T>).TypedValue = value;
            }
        }

        /// <summary>
        /// A subclass can override this to force evaluation on each read; by default any cached
        /// simple value suppresses it.
        /// </summary>
        protected virtual bool IsEvaluationNeeded
        {
            get { return this.SimpleValue == null; }
        }

        public void SetTypedExplicit(T value)
        {
            this.SetExplicit(value);
        }

        internal void SetTypedExplicit(T value, bool isInitialValue)
        {
            this.SetExplicit(value, isInitialValue);
        }

        /// <summary>
        /// Reads box TypedValue, so they may trigger evaluation.
        /// </summary>
        public override object Value
        {
            get
            {
                return TypedValue;
            }
            // Validates as a non-initial value and throws ArgumentException on failure. Assigning
            // an int to a Property<double> fails the type check, and the message names
            // System.Int32 and System.Double. A null or empty string rejected for emptiness gives
            // an empty message.
            set
            {
                string message;
                if (IsValidValue(value, out message))
                {
                    TypedValue = (T)value;
                }
                else
                {
                    throw new ArgumentException(message);
                }
            }
        }

        /// <summary>
        /// Accepts null or an instance of T. Unless the value is initial or IsEmptyAllowed is set,
        /// null and the empty string are rejected without a message. isContextComplete is always
        /// true here.
        /// </summary>
        protected internal override bool IsValidValue(object value, bool isInitialValue, out string message, out bool isContextComplete)
        {
            message = string.Empty;
            isContextComplete = true;
            if ((value == null) || this.ValueType.IsInstanceOfType(value))
            {
                if (!isInitialValue && !this.IsEmptyAllowed)
                {
                    if (value == null)
                    {
                        return false;
                    }

                    if (ValueType == typeof(string))
                    {
                        return !string.IsNullOrEmpty((string)value);
                    }
                }

                return true;
            }

            // Reached only for a non-null value of the wrong type.
            message = string.Format("Invalid argument of type {0} for property {1} (expected type {2})", value.GetType().ToString(), this.Name, this.ValueType.ToString());
            return false;
        }

        /// <summary>
        /// Creates the simple value from DefaultValue on first use and always discards the
        /// conditional and expression values, so every call leaves the property in simple mode.
        /// </summary>
        internal override SimplePropertyValue GetSimpleValue()
        {
            if (_simpleValue == null)
            {
                _simpleValue = CreateSimpleValue(this.DefaultValue);
            }

            _conditionalValue = null;
            _expressionValue = null;

            return _simpleValue;
        }

        public override bool UseConditionalValue
        {
            get
            {
                return _conditionalValue != null;
            }
        }

        public override bool UseExpression
        {
            get
            {
                return _expressionValue != null;
            }
        }

        /// <summary>
        /// In simple mode this goes through GetSimpleValue and may create the simple value. In the
        /// other modes a cached evaluation result is not returned.
        /// </summary>
        public override PropertyValue PropertyValue
        {
            get
            {
                if (this.UseConditionalValue)
                {
                    return _conditionalValue;
                }
                else if (this.UseExpression)
                {
                    return _expressionValue;
                }
                else
                { 
                    return GetSimpleValue();
                }
            }
        }

        /// <summary>
        /// Switching to a conditional value also drops the expression and any cached result.
        /// </summary>
        protected override void SetConditionalValue(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            _conditionalValue = CreateConditionalValue(expression, typeContextProvider);
            _expressionValue = null;
            _simpleValue = null;
        }

        /// <summary>
        /// The Create methods are virtual so a subclass can supply its own value objects.
        /// </summary>
        protected virtual ConditionalPropertyValue<T> CreateConditionalValue(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            return new ConditionalPropertyValue<T>(this, typeContextProvider, expression);
        }

        /// <summary>
        /// A conditional source is copied into a new conditional value. A simple source is copied
        /// into this property's simple value, which switches it to simple mode; any other kind of
        /// value is ignored.
        /// </summary>
        protected override void SetConditionalValue(PropertyValue other, IProvideTypeContext typeContextProvider)
        {
            if (other is ConditionalPropertyValue<T>)
            {
                _conditionalValue = CreateConditionalValue(other as ConditionalPropertyValue<T>, typeContextProvider);
                _expressionValue = null;
                _simpleValue = null;
            }
            else if (other is SimplePropertyValue<T>)
            {
                (other as SimplePropertyValue).CopyTo(GetSimpleValue());
            }
        }

        protected virtual ConditionalPropertyValue<T> CreateConditionalValue(ConditionalPropertyValue<T> other, IProvideTypeContext typeContextProvider)
        {
            return new ConditionalPropertyValue<T>(this, typeContextProvider, other);
        }

        protected override void SetConditionalValue(Expression condition, IProvideTypeContext typeContextProvider)
        {
            _conditionalValue = CreateConditionalValue(condition, typeContextProvider);
            _expressionValue = null;
            _simpleValue = null;
        }

        protected virtual ConditionalPropertyValue<T> CreateConditionalValue(Expression condition, IProvideTypeContext typeContextProvider)
        {
            return new ConditionalPropertyValue<T>(this, typeContextProvider, condition);
        }

        protected virtual ExpressionPropertyValue<T> CreateExpressionValue(Expression definition, IProvideTypeContext typeContextProvider)
        {
            return new ExpressionPropertyValue<T>(this, typeContextProvider, definition);
        }

        protected virtual SimplePropertyValue<T> CreateSimpleValue(T value)
        {
            return new SimplePropertyValue<T>(this, value);
        }

        /// <summary>
        /// A conditional expression goes through the public SetConditionalValue, which checks
        /// IsConditionalValueAllowed again and uses TypeContextProvider rather than the provider
        /// passed in.
        /// </summary>
        protected override void SetExpression(Expression expression, IProvideTypeContext typeContextProvider)
        {
            if (expression is ConditionalExpression)
            {
                SetConditionalValue(expression as ConditionalExpression);
            }
            else
            {
                _expressionValue = CreateExpressionValue(expression, typeContextProvider);
                _conditionalValue = null;
                _simpleValue = null;
            }
        }

        /// <summary>
        /// The condition is checked with the given provider. Both branches go through the public
        /// IsValidExpression, so each branch needs the permissions its own kind requires. The
        /// condition's error message is not kept.
        /// </summary>
        protected override bool IsValidExpression(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            string errorMessage;
            return (ConditionalPropertyValue.IsValidCondition(typeContextProvider, expression.Condition, out errorMessage) &&
                IsValidExpression(expression.ThenValue) && IsValidExpression(expression.ElseValue));
        }

        /// <summary>
        /// A SerializedValue is checked as text through IsValidValue(string); other constants are
        /// first converted by GetValue.
        /// </summary>
        protected override bool IsValidExpression(ConstantExpression expression)
        {
            if (expression is SerializedValue)
            {
                var constantValue = expression as SerializedValue;
                return IsValidValue(constantValue.ValueAsString);
            }
            else
            {
                return IsValidValue(GetValue(expression));
            }
        }

        /// <summary>
        /// Dispatches by kind; only general expressions are checked against typeof(T) by
        /// ExpressionPropertyValue.
        /// </summary>
        protected override bool IsValidExpression(Expression expression, IProvideTypeContext typeContextProvider)
        {
            if (expression is ConditionalExpression)
            {
                return IsValidExpression(expression as ConditionalExpression);
            }
            else if (expression is ConstantExpression)
            {
                return IsValidExpression(expression as ConstantExpression);
            }
            else
            {
                string errorMessage;
                return ExpressionPropertyValue.IsValidExpression(typeContextProvider, expression, typeof(T), out errorMessage);
            }
        }

        /// <summary>
        /// Uses the same dispatch as IsValidExpression but returns an error message. General
        /// expressions may also convert from string when AllowConvertFromString is true.
        /// </summary>
        protected override ValidationResult GetValidationResult(Expression expression, IProvideTypeContext typeContextProvider)
        {
            if (expression is ConditionalExpression)
            {
                return GetValidationResult(expression as ConditionalExpression, typeContextProvider);
            }
            else if (expression is ConstantExpression)
            {
                return GetValidationResult(expression as ConstantExpression);
            }
            else
            {
                string errorMessage;
                if (ExpressionPropertyValue.IsValidExpression(typeContextProvider, expression, typeof(T), out errorMessage, this.AllowConvertFromString))
                {
                    return new ValidationResult();
                }
                else
                {
                    return new ValidationResult(errorMessage);
                }
            }
        }

        /// <summary>
        /// Reports the condition error first, then the then-branch error, then the else-branch
        /// result, so only the first failure is returned. The condition message is appended
        /// directly after the colon.
        /// </summary>
        protected override ValidationResult GetValidationResult(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            string errorMessage;
            if (ConditionalPropertyValue.IsValidCondition(typeContextProvider, expression.Condition, out errorMessage))
            {
                var thenResult = GetValidationResult(expression.ThenValue);
                if (!thenResult.IsValid)
                {
                    return thenResult;
                }

                return GetValidationResult(expression.ElseValue);
            }
            else
            {
                return new ValidationResult("Condition not valid:" + errorMessage);
            }
        }

        /// <summary>
        /// Both failure messages include the constant's text or value.
        /// </summary>
        protected override ValidationResult GetValidationResult(ConstantExpression expression)
        {
            if (expression is SerializedValue)
            {
                var constantValue = expression as SerializedValue;
                if (IsValidValue(constantValue.ValueAsString))
                {
                    return new ValidationResult();
                }
                else
                {
                    return new ValidationResult(string.Format("Incorrect constant value: {0}", constantValue.ValueAsString));
                }
            }
            else if (IsValidValue(GetValue(expression)))
            {
                return new ValidationResult();
            }

            return new ValidationResult(string.Format("Incorrect constant value: {0}", expression.GetValue()));
        }

        /// <summary>
        /// Converts a constant that is not already a T using the TypeConverter of T; for example,
        /// the string "12" for a Property&lt;int&gt; gives 12. If the converter does not accept the
        /// source type, or conversion throws, the original value is returned and then fails the
        /// type check in IsValidValue.
        /// </summary>
        internal object GetValue(ConstantExpression expression)
        {
            var result = expression.GetValue();
            if ((result != null) && (this.ValueType != null) && !ValueType.IsInstanceOfType(result))
            {
                try
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(ValueType);
                    var sourceType = result.GetType();
                    if (converter.CanConvertFrom(sourceType))
                    {
                        return converter.ConvertFrom(result);
                    }
                }
                catch
                {
                }
            }
            return result;
        }
        
        /// <summary>
        /// Reports the validity of the active slot; in simple mode GetSimpleValue may create that
        /// slot.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (this.UseConditionalValue)
                {
                    return _conditionalValue.IsValid;
                }
                else if (this.UseExpression)
                {
                    return _expressionValue.IsValid;
                }
                else
                {
                    return GetSimpleValue().IsValid;
                }
            }
        }

        /// <summary>
        /// Evaluation errors are swallowed and leave the cache as it was. Otherwise the result, or
        /// null if it is not a SimplePropertyValue&lt;T&gt;, replaces the cached value while the
        /// mode stays unchanged.
        /// </summary>
        protected override void Eval(IContext context, PropertyEvaluator propertyEvaluator)
        {
            try
            {
                if (this.UseConditionalValue)
                {
                    _simpleValue = _conditionalValue.Eval(context, propertyEvaluator) as SimplePropertyValue<T>;
                }
                else if (this.UseExpression)
                {
                    _simpleValue = _expressionValue.Eval(context, propertyEvaluator) as SimplePropertyValue<T>;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exceptions become a false return carrying their message. Only a successful evaluation
        /// updates the cache. In simple mode nothing is evaluated, and the result is false with a
        /// null message.
        /// </summary>
        protected override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message)
        {
            result = null;
            try
            {
                var evalOk = false;
                message = null;
                if(this.UseConditionalValue)
                {
                    evalOk = _conditionalValue.TryEval(context, propertyEvaluator, out result, out message);
                }
                else if (this.UseExpression)
                {
                     evalOk = _expressionValue.TryEval(context, propertyEvaluator, out result, out message);
                }

                if (evalOk)
                {
                    _simpleValue = result as SimplePropertyValue<T>;
                }
                return evalOk;
            }
            catch(Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Drops only a cached result; in simple mode the simple value is the property's own value
        /// and is kept.
        /// </summary>
        public override void ClearComputedValue()
        {
            if (!this.HasSimpleValue)
            {
                _simpleValue = null;
            }
        }

        public override object GetDefaultValue()
        {
            return this._defaultValue;
        }

        /// <summary>
        /// True only when the active value's _simpleValueResolving is non-null and Equals the
        /// stored default; in simple mode reading PropertyValue may create the simple value.
        /// </summary>
        public override bool HasDefaultValue
        {
            get
            {
                return (PropertyValue._simpleValueResolving != null &&
                        PropertyValue._simpleValueResolving.Equals( GetDefaultValue() ));
            }
        }
    }
}
