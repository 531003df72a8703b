/*
 * Defines the untyped base of a layout property whose value is held in one of three modes: a
 * simple value (explicit, style, current or control style), a conditional value, or an expression
 * value. Public members check permission flags such as IsStyleable, IsCurrentable,
 * IsConditionalValueAllowed and IsExpressionAllowed. They then hand off to protected abstract
 * overloads, which Property<T> implements, passing TypeContextProvider along. SetValue recognises
 * the {Expression ...} form and passes other text to the simple value, while IsValidValue(string)
 * checks the {Style ...}, {Current} and {ControlStyle} forms and typed text. Resource, style and
 * evaluation calls go to whichever value object PropertyValue returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Expressions;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// The mode is read from UseConditionalValue and UseExpression. When both are false the
    /// property is in simple mode, and the style, current, explicit and control style flags below
    /// come from GetSimpleValue.
    /// </summary>
    public abstract class Property
    {
        public abstract Type ValueType { get; }

        /// <summary>
        /// Implementations may create the simple value on demand. In Property&lt;T&gt; this call
        /// also discards any conditional or expression value, so callers that must keep those modes
        /// check HasSimpleValue first.
        /// </summary>
        internal abstract SimplePropertyValue GetSimpleValue();
        
        public abstract PropertyValue PropertyValue { get; }

        public abstract bool UseConditionalValue { get; }

        public abstract bool UseExpression { get; }

        /// <summary>
        /// These protected overloads take the context provider explicitly. The public wrappers
        /// further down apply the permission checks first and pass TypeContextProvider.
        /// </summary>
        protected abstract bool IsValidExpression(ConditionalExpression expression, IProvideTypeContext typeContextProvider);

        protected abstract bool IsValidExpression(ConstantExpression expression);

        protected abstract bool IsValidExpression(Expression expression, IProvideTypeContext typeContextProvider);

        protected abstract ValidationResult GetValidationResult(Expression expression, IProvideTypeContext typeContextProvider);

        protected abstract ValidationResult GetValidationResult(ConditionalExpression expression, IProvideTypeContext typeContextProvider);

        protected abstract ValidationResult GetValidationResult(ConstantExpression expression);

        protected abstract void SetConditionalValue(ConditionalExpression expression, IProvideTypeContext typeContextProvider);

        protected abstract void SetConditionalValue(Expression condition, IProvideTypeContext typeContextProvider);

        protected abstract void SetExpression(Expression expression, IProvideTypeContext typeContextProvider);

        protected abstract void SetConditionalValue(PropertyValue other, IProvideTypeContext typeContextProvider);

        public abstract object Value { get; set; }

        /// <summary>
        /// Property&lt;T&gt; lets null or empty values through when isInitialValue is true, which
        /// its constructors rely on for default(T).
        /// </summary>
        protected internal abstract bool IsValidValue(object value, bool isInitialValue, out string message, out bool isContextComplete);
        
        public abstract bool IsValid { get; }

        protected abstract void Eval(IContext context, PropertyEvaluator propertyEvaluator);

        /// <summary>
        /// Reports failure through the return value and message instead of throwing.
        /// Property&lt;T&gt; caches a successful result as its simple value.
        /// </summary>
        protected abstract bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message);

        /// <summary>
        /// Drops a value cached by evaluation so the next read evaluates again; a simple value set
        /// directly is kept.
        /// </summary>
        public abstract void ClearComputedValue();

        public abstract bool HasDefaultValue { get; }

        public abstract object GetDefaultValue();

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _name = string.Empty;

        /// <summary>
        /// Falls back to Name when no display name is set; null and empty both count as unset.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(_displayName))
                {
                    return _displayName;
                }
                return this.Name;
            }
            set
            {
                _displayName = value;
            }
        }
        private string _displayName = string.Empty;

        /// <summary>
        /// Falls back through DisplayName to Name, so with only Name = "Width" set, SortName
        /// returns "Width".
        /// </summary>
        public string SortName
        {
            get
            {
                if (!string.IsNullOrEmpty(_sortName))
                {
                    return _sortName;
                }
                return this.DisplayName;
            }
            set
            {
                _sortName = value;
            }
        }
        private string _sortName = string.Empty;

        public bool IsStyleable
        {
            get
            {
                return _isStyleable;
            }
            set
            {
                _isStyleable = value;
            }
        }
        private bool _isStyleable = true;

        public bool IsCurrentable
        {
            get
            {
                return _isCurrentable;
            }
            set
            {
                _isCurrentable = value;
            }
        }
        private bool _isCurrentable = false;

        /// <summary>
        /// These five getters read the simple value only in simple mode, because GetSimpleValue in
        /// Property&lt;T&gt; would otherwise discard a conditional or expression value. In the
        /// other modes they report an empty key or false.
        /// </summary>
        public string StyleKey
        {
            get
            {
                return (this.HasSimpleValue ? GetSimpleValue().StyleKey : string.Empty);
            }
        }

        public bool UseStyle
        {
            get
            {
                return (this.HasSimpleValue ? GetSimpleValue().UseStyle : false);
            }
        }

        public bool UseCurrent
        {
            get
            {
                return (this.HasSimpleValue ? GetSimpleValue().UseCurrent : false);
            }
        }

        public bool UseExplicit
        {
            get
            {
                return (this.HasSimpleValue ? GetSimpleValue().UseExplicit : false);
            }
        }

        public bool UseControlStyle
        {
            get
            {
                return (this.HasSimpleValue ? GetSimpleValue().UseControlStyle : false);
            }
        }

        public bool IsEmptyAllowed
        {
            get
            {
                return _isEmptyAllowed;
            }
            set
            {
                _isEmptyAllowed = value;
            }
        }
        private bool _isEmptyAllowed = false;

        public bool ShowInPropertyGrid
        {
            get
            {
                return _showInPropertyGrid;
            }
            set
            {
                _showInPropertyGrid = value;
            }
        }
        private bool _showInPropertyGrid = true;

        public PropertyEditor PropertyEditor
        {
            get
            {
                return _propertyEditor;
            }
            set
            {
                _propertyEditor = value;
            }
        }
        private PropertyEditor _propertyEditor = PropertyEditor.Default;

        public bool IsParameterizable
        {
            get
            {
                return _isParameterizable;
            }
            set
            {
                _isParameterizable = value;
            }
        }
        private bool _isParameterizable = true;

        /// <summary>
        /// XmlIgnore keeps the provider out of XML serialization. The provider also supplies the
        /// evaluation context and the style element context, and without it conditional values and
        /// expressions are not allowed.
        /// </summary>
        [XmlIgnore]
        public virtual IProvideTypeContext TypeContextProvider 
        {
            get { return _typeContextProvider; }
            set { _typeContextProvider = value; }
        }
        private IProvideTypeContext _typeContextProvider = null;

        /// <summary>
        /// Needs both the flag and a TypeContextProvider; setting the flag while no provider is
        /// present still reads false.
        /// </summary>
        public bool IsConditionalValueAllowed
        {
            get
            {
                return _isConditionalValueAllowed && TypeContextProvider != null;
            }
            set
            {
                _isConditionalValueAllowed = value;
            }
        }
        private bool _isConditionalValueAllowed = true;

        /// <summary>
        /// Also true when only conditional values are allowed. With the default flags (expression
        /// false, conditional true) and a provider set, this returns true.
        /// </summary>
        public bool IsExpressionAllowed
        {
            get
            {
                return (_isExpressionAllowed || _isConditionalValueAllowed) && TypeContextProvider != null;
            }
            set
            {
                _isExpressionAllowed = value;
            }
        }
        private bool _isExpressionAllowed = false;

        /// <summary>
        /// True when the property holds neither a conditional nor an expression value; a result
        /// cached by evaluation does not count.
        /// </summary>
        public bool HasSimpleValue
        {
            get
            {
                return !this.UseConditionalValue && !this.UseExpression;
            }
        }

        /// <summary>
        /// Silently ignored when conditional values are not allowed; the other two public overloads
        /// behave the same way.
        /// </summary>
        public void SetConditionalValue(ConditionalExpression expression)
        {
            if (this.IsConditionalValueAllowed)
            {
                SetConditionalValue(expression, TypeContextProvider);
            }
        }

        public void SetConditionalValue(PropertyValue other)
        {
            if (this.IsConditionalValueAllowed)
            {
                SetConditionalValue(other, TypeContextProvider);
            }
        }

        public void SetConditionalValue(Expression condition)
        {
            if (this.IsConditionalValueAllowed)
            {
                SetConditionalValue(condition, TypeContextProvider);
            }
        }

        /// <summary>
        /// A SerializedValue carries text and goes through the simple value's string handling,
        /// while any other constant is set as an explicit value. Both paths go through
        /// GetSimpleValue, so a conditional or expression value in place is replaced.
        /// </summary>
        protected void SetConstantExpressionValue(ConstantExpression expression)
        {
            if (expression is SerializedValue)
            {
                var constantValue = expression as SerializedValue;
                GetSimpleValue().SetValue(constantValue.ValueAsString);
            }
            else
            {
                GetSimpleValue().SetExplicit(expression.GetValue());
            }
        }

        /// <summary>
        /// Constant expressions are always stored as simple values, whatever the permission flags.
        /// Other expressions go to the protected overload when expressions are allowed, or else to
        /// SetConditionalValue if they are conditional; anything else is dropped without error.
        /// </summary>
        public void SetExpression(Expression expression)
        {
            if (expression is ConstantExpression)
            {
                SetConstantExpressionValue(expression as ConstantExpression);
            }
            else
            {
                if (this.IsExpressionAllowed)
                {
                    SetExpression(expression, TypeContextProvider);
                }
                else if (expression is ConditionalExpression)
                {
                    SetConditionalValue(expression as ConditionalExpression);
                }
            }
        }

        /// <summary>
        /// Fails outright when conditional values are not allowed, before the condition itself is
        /// checked.
        /// </summary>
        public bool IsValidExpression(ConditionalExpression expression)
        {
            return this.IsConditionalValueAllowed && IsValidExpression(expression, TypeContextProvider);
        }

        /// <summary>
        /// Accepts the expression if any of three paths accepts it: a general expression when
        /// expressions are allowed, a conditional through its own permission check, or a constant,
        /// which needs no permission.
        /// </summary>
        public bool IsValidExpression(Expression expression)
        {
            return (this.IsExpressionAllowed && IsValidExpression(expression, TypeContextProvider)) ||
                ((expression is ConditionalExpression) && IsValidExpression(expression as ConditionalExpression)) ||
                ((expression is ConstantExpression) && IsValidExpression(expression as ConstantExpression));
        }

        /// <summary>
        /// Checks run in the same order as SetExpression, so the result matches what setting the
        /// expression would do. A non-constant, non-conditional expression yields the fixed error
        /// message when expressions are not allowed.
        /// </summary>
        public ValidationResult GetValidationResult(Expression expression)
        {
            if (this.IsExpressionAllowed)
            {
                return GetValidationResult(expression, TypeContextProvider);
            }
            else if (expression is ConditionalExpression)
            {
                return GetValidationResult(expression as ConditionalExpression);
            }
            else if (expression is ConstantExpression)
            {
                return GetValidationResult(expression as ConstantExpression);
            }
            else
            {
                return new ValidationResult("Property cannot be defined by expressions");
            }
        }

        public ValidationResult GetValidationResult(ConditionalExpression expression)
        {
            if (this.IsConditionalValueAllowed)
            {
                return GetValidationResult(expression, TypeContextProvider);
            }
            else
            {
                return new ValidationResult("Property cannot be defined by conditional expression");
            }
        }

        /// <summary>
        /// Validates as a later assignment (isInitialValue false), so null or empty values fail
        /// unless IsEmptyAllowed is set.
        /// </summary>
        public bool IsValidValue(object value, out string message)
        {
            return IsValidValue(value, false, out message);
        }

        /// <summary>
        /// Discards isContextComplete for callers that only need the verdict.
        /// </summary>
        protected internal bool IsValidValue(object value, bool isInitialValue, out string message)
        {
            bool isContextComplete;
            return IsValidValue(value, isInitialValue, out message, out isContextComplete);
        }

        public bool IsValidValue(object value)
        {
            string message;
            return IsValidValue(value, out message);
        }

        /// <summary>
        /// A key is valid when it is non-empty and, if the provider can supply a style element
        /// context, that context reports an element type exactly equal to ValueType; a derived type
        /// does not match. Without such a provider or context, any non-empty key passes.
        /// </summary>
        public bool IsValidStyleElement(string styleKey)
        {
            bool result = !string.IsNullOrEmpty(styleKey);
            if (result)
            {
                var styleElementContextProvider = TypeContextProvider as IProvideStyleElementContext;
                if (styleElementContextProvider != null)
                {
                    var styleElementContext = styleElementContextProvider.GetStyleElementContext();
                    if (styleElementContext != null)
                    {
                        return styleElementContext.GetElementType(styleKey) == this.ValueType;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Skipped without error when the property is not styleable or the key fails
        /// IsValidStyleElement. Otherwise the simple value takes the style, and GetSimpleValue
        /// replaces any conditional or expression value.
        /// </summary>
        public void SetStyle(string styleKey)
        {
            if (this._isStyleable && this.IsValidStyleElement(styleKey))
            {
                GetSimpleValue().SetStyle(styleKey);
            }
        }
        
        /// <summary>
        /// Ignored unless IsCurrentable is set, which defaults to false.
        /// </summary>
        public void SetCurrent()
        {
            if (this._isCurrentable)
            {
                GetSimpleValue().SetCurrent();
            }
        }

        /// <summary>
        /// Unlike SetStyle and SetCurrent, no flag gates explicit values; the value is passed on as
        /// not initial.
        /// </summary>
        public void SetExplicit(object value)
        {
            SetExplicit(value, false);
        }

        public void SetControlStyle()
        {
            if (this.IsStyleable)
            {
                GetSimpleValue().SetControlStyle();
            }
        }

        /// <summary>
        /// When clearing, a property in conditional or expression mode is left untouched. When
        /// applying, the call always reaches the simple value, which GetSimpleValue creates if
        /// needed; in Property&lt;T&gt; that replaces a conditional or expression value.
        /// </summary>
        public void ApplyPropertyStyle(PropertyStyle propertyStyle, bool clearPropertyStyle = false)
        {
            if (this.HasSimpleValue || !clearPropertyStyle)
            {
                GetSimpleValue().ApplyPropertyStyle(propertyStyle, clearPropertyStyle);
            }
        }

        /// <summary>
        /// isInitialValue is passed on to the simple value; the constructors of Property&lt;T&gt;
        /// use true for the starting value.
        /// </summary>
        internal void SetExplicit(object value, bool isInitialValue)
        {
            GetSimpleValue().SetExplicit(value, isInitialValue);
        }

        /// <summary>
        /// Acts only in simple mode, so clearing never turns a conditional or expression property
        /// back into a simple one; ClearControlStyle follows the same rule.
        /// </summary>
        public void ClearStyle(bool setCurrent = false)
        {
            if (this.HasSimpleValue)
            {
                GetSimpleValue().ClearStyle(setCurrent);
            }
        }

        public void ClearControlStyle(bool setCurrent = false)
        {
            if (this.HasSimpleValue)
            {
                GetSimpleValue().ClearControlStyle(setCurrent);
            }
        }

        /// <summary>
        /// Null or empty text is ignored unless IsEmptyAllowed is set. Text starting with
        /// "{Expression " loses that marker and its last character before parsing, so "{Expression
        /// a + b}" yields "a + b". Boolean properties use the boolean parser. If expressions are
        /// disallowed but conditionals allowed, the text is parsed as a conditional; if neither is
        /// allowed, nothing happens.
        /// </summary>
        public void SetValue(string value)
        {
            if (string.IsNullOrEmpty(value) && !_isEmptyAllowed)
            {
                return;
            }

            if (value != null && value.StartsWith("{Expression "))
            {
                string valueTemp = value.Substring("{Expression ".Length).TrimStart();
                // Drops the final character, expected to be the closing brace, together with any
                // spaces before it.
                valueTemp = valueTemp.Substring(0, valueTemp.Length - 1).TrimEnd();
                try
                {
                    if (this.IsExpressionAllowed)
                    {
                        Expression expression = null;
                        if (this.ValueType == typeof(bool))
                        {
                            expression = ExpressionParser.ExpressionParser.ParseBooleanExpression(valueTemp);
                        }
                        else
                        {
                            expression = ExpressionParser.ExpressionParser.ParseExpression(valueTemp);
                        }

                        SetExpression(expression);
                    }
                    else if (this.IsConditionalValueAllowed)
                    {
                        ConditionalExpression conditionalExpression = ExpressionParser.ExpressionParser.ParseConditionalExpression(valueTemp);
                        SetConditionalValue(conditionalExpression);
                    }
                }
                catch
                {
                    // Failures in parsing or setting are absorbed here. In simple mode the raw
                    // text is kept as IncorrectValue, and the active value is marked invalid.
                    if (this.HasSimpleValue)
                    {
                        GetSimpleValue().IncorrectValue = value;
                    }
                    this.PropertyValue.IsValid = false;
                }
            }
            else
            {
                // Hands the text to the simple value's own SetValue; going through GetSimpleValue
                // leaves the property in simple mode.
                GetSimpleValue().SetValue(value);
            }
        }

        /// <summary>
        /// Checks text without changing the property. Null or empty text is invalid unless
        /// IsEmptyAllowed is set, in which case it is trimmed and checked like other text. The
        /// marker comparisons ignore case.
        /// </summary>
        public bool IsValidValue(string value)
        {
            bool isValid = false;
            if (!string.IsNullOrEmpty(value) || this._isEmptyAllowed)
            {
                value = (value ?? string.Empty).Trim();

                // The key between "{Style " and the closing brace is trimmed, so "{Style  Header
                // }" checks "Header".
                if (value.StartsWith("{Style ", StringComparison.OrdinalIgnoreCase) && value.EndsWith("}"))
                {
                    value = value.Substring("{Style ".Length).TrimStart();
                    value = value.Substring(0, value.Length - 1).TrimEnd();
                    isValid = this.IsStyleable && this.IsValidStyleElement(value);
                }
                else if (value.Equals("{Current}", StringComparison.OrdinalIgnoreCase))
                {
                    isValid = this.IsCurrentable;
                }
                else if (value.Equals("{ControlStyle}", StringComparison.OrdinalIgnoreCase))
                {
                    isValid = this.IsStyleable;
                }
                else if (this.ValueType == typeof(double))
                {
                    // Parses with a fixed "." separator so the result does not depend on the
                    // current culture: "1.5e3" gives 1500, while "1,5" fails because
                    // NumberStyles.Float does not allow thousands separators. The parsed number
                    // then goes through IsValidValue(object).
                    System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
                    numberFormatInfo.NumberDecimalSeparator = ".";
                    double numberValue;
                    isValid = double.TryParse(value, System.Globalization.NumberStyles.Float, numberFormatInfo, out numberValue) && this.IsValidValue(numberValue);
                }
                else
                {
                    // Any other type relies on its TypeConverter. A converter that cannot read
                    // strings, or that throws while converting, leaves the result false.
                    TypeConverter converter = TypeDescriptor.GetConverter(this.ValueType);
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        try
                        {
                            object convertedValue = converter.ConvertFromString(value);
                            isValid = this.IsValidValue(convertedValue);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return isValid;
        }

        public override string ToString()
        {
            return this.PropertyValue.ToString();
        }
        
        /// <summary>
        /// Unless copyValueOnly is set, copies the name and the permission flags; DisplayName,
        /// SortName, IsEmptyAllowed and TypeContextProvider stay as they are on the target. A
        /// simple value is copied object to object. Otherwise the value is written as text by
        /// ToString and read back by target.SetValue, so it becomes an expression only if that text
        /// starts with "{Expression " and the target allows it.
        /// </summary>
        public virtual void CopyTo(Property target, bool copyValueOnly = false)
        {
            if (!copyValueOnly)
            {
                target._name = this._name;
                target._isStyleable = this._isStyleable;
                target._isCurrentable = this._isCurrentable;
                target._showInPropertyGrid = this._showInPropertyGrid;
                target._propertyEditor = this._propertyEditor;
                target._isParameterizable = this._isParameterizable;
                target._isConditionalValueAllowed = this._isConditionalValueAllowed;
                target._isExpressionAllowed = this._isExpressionAllowed;
            }

            if (this.HasSimpleValue)
            {
                GetSimpleValue().CopyTo(target.GetSimpleValue());
            }
            else
            {
                target.SetValue(this.ToString());
            }
        }

        /// <summary>
        /// Accepts null, ICloneable instances, value types and strings.
        /// </summary>
        private static bool IsAllowedValue(object value)
        {
            return (value == null) || (value is ICloneable) || IsAllowedSimpleType(value.GetType());
        }

        private static bool IsAllowedSimpleType(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type.IsValueType || (type == typeof(string));
        }

        /// <summary>
        /// The resource members forward to the value object returned by PropertyValue, which in
        /// simple mode may be created on demand.
        /// </summary>
        public virtual bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return this.PropertyValue.HasResource(resourceKind, resourceName, resourceInfo);
        }

        public virtual int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return this.PropertyValue.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
        }

        public virtual void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            this.PropertyValue.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
        }

        public virtual void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            this.PropertyValue.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
        }

        public virtual void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo, bool setCurrent = false)
        {
            this.PropertyValue.DeleteResource(resourceKind, resourceName, resourceInfo, setCurrent);
        }

        /// <summary>
        /// Ignored for properties that are not styleable and for a null style.
        /// </summary>
        public virtual void ApplyStyle(Style style)
        {
            if (this.IsStyleable && (style != null))
            {
                this.PropertyValue.ApplyStyle(style);
            }
        }

        /// <summary>
        /// Does nothing in simple mode. The context comes from GetContext and may be null, and
        /// Property&lt;T&gt; stores the outcome as its cached simple value.
        /// </summary>
        public void Eval()
        {
            if (this.UseConditionalValue || this.UseExpression)
            {
                Eval(GetContext(), new PropertiesObjectPropertyEvaluator());
            }
        }

        /// <summary>
        /// Returns null when there is no provider or the provider does not implement
        /// IProvideContext.
        /// </summary>
        internal IContext GetContext()
        {
            var contextProvider = this.TypeContextProvider as IProvideContext;
            return (contextProvider == null) ? null : contextProvider.GetContext();
        }

        /// <summary>
        /// Passed to expression validation in Property&lt;T&gt;. Only GridUnit properties enable it
        /// unless a subclass overrides this.
        /// </summary>
        protected internal virtual bool AllowConvertFromString
        {
            get { return ValueType == typeof(GridUnit); }
        }
    }
}
