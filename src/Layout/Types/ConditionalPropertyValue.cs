/*
 * Holds a property value that chooses between two nested property values by evaluating a boolean
 * condition expression. The constructors set the condition and build both branches through the
 * abstract Create factories, which a subclass supplies and which run during base construction.
 * Whether the condition is valid is worked out on first use from the type context provider and
 * cached until Condition is reassigned. Evaluation falls back to ElseValue whenever there is no
 * context, the condition is invalid, or the condition does not yield true. Resource queries,
 * renames, deletes and style application go to the condition where relevant and to both branches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// PropertyValue that conditionally returns another PropertyValue
  /// 
  /// ITypeContext to get the property value has to be passed at every use because
  /// ExpressionPropertyValue does not have a reference to the form model
  /// (and cannot because this would create a circular dependency).
  /// But we do not want to pass the PropertyEvaluator to every call.
  /// </summary>
  public abstract class ConditionalPropertyValue : PropertyValue
  {
    /// <summary>
    /// Queried for a type context each time condition validity is recomputed; the generic subclass
    /// passes the same provider to the nested values it creates.
    /// </summary>
    protected internal IProvideTypeContext _typecontextProvider;
    private Expression _condition;
    /// <summary>
    /// Null means not yet computed; the Condition setter resets it and IsConditionValid fills it.
    /// </summary>
    private bool? _isConditionValid;
    /// <summary>
    /// Filled as a by-product of computing _isConditionValid, so it is only meaningful after
    /// IsConditionValid has been read.
    /// </summary>
    private string _errormessage;
    private PropertyValue _thenValue;
    private PropertyValue _elseValue;
    /// <summary>
    /// Set through the internal IsValid setter and ANDed with the computed checks, so setting it to
    /// true cannot make an invalid condition or branch count as valid.
    /// </summary>
    bool _isValid = true;

    /// <summary>
    /// Branch factories: build from an expression, copy another value, or make a default value; the
    /// constructors call them, so the subclass overrides run before the subclass constructor body.
    /// </summary>
    protected internal abstract PropertyValue Create(Expression definition);
    protected internal abstract PropertyValue Create(PropertyValue other);
    protected internal abstract PropertyValue Create();

    protected ConditionalPropertyValue(Property parent, IProvideTypeContext typecontext, ConditionalExpression definition)
      : base(parent)
    {
      if (null == typecontext) throw new ArgumentNullException("typecontext");
      _typecontextProvider = typecontext;
      if (null == definition) throw new ArgumentNullException("definition");
      // Assigning through the setter rejects a null condition and leaves the validity cache empty.
      Condition = definition.Condition;
      _thenValue = Create(definition.ThenValue);
      _elseValue = Create(definition.ElseValue);
    }
    protected ConditionalPropertyValue(Property parent, IProvideTypeContext typecontext, ConditionalPropertyValue other)
      : base(parent)
    {
      if (null == typecontext) throw new ArgumentNullException("typecontext");
      _typecontextProvider = typecontext;
      if (null == other) throw new ArgumentNullException("other");
      if (null == other.Condition) throw new ArgumentNullException("other.Condition");
      // The condition is cloned so the copy does not share its expression with the source; if
      // Clone returns something that is not an Expression, the cast yields null and the setter
      // throws.
      Condition = other.Condition.Clone() as Expression;
      // Both branches are rebuilt through Create(PropertyValue), which gives new value objects
      // instead of reusing the source's instances.
      _thenValue = Create(other.ThenValue);
      _elseValue = Create(other.ElseValue);
    }
    protected ConditionalPropertyValue(Property parent, IProvideTypeContext typecontext, Expression condition)
      : base(parent)
    {
      if (null == typecontext) throw new ArgumentNullException("typecontext");
      _typecontextProvider = typecontext;
      // Even without an explicit check here, a null condition throws through the setter.
      Condition = condition;
      // Both branches start as the subclass's default value.
      _thenValue = Create();
      _elseValue = Create();
    }

    /// <summary>
    /// Test condition.
    /// Must evaluate to a bool value.
    /// It is an error, if this ConditionalPropertyValue does not have a condition.
    /// </summary>
    public Expression Condition
    {
      get { return _condition; }
      set
      {
        if (null == value) throw new ArgumentNullException("value");
        _condition = value;
        // Clearing the cache makes the next IsConditionValid read validate the new expression
        // instead of returning a stale result.
        _isConditionValid = null;
        _errormessage = null;
      }
    }
    /// <summary>
    /// Delayed evaluation of IsValid.
    /// 
    ///  This initial value cannot be stored in Expression/IsValid because this has to be serialized.
    ///  Furthermore, the semantics of PropertyValue/IsValid is different than ConditionalPropertyValue/IsConditionValid
    ///  PropertyValue/IsValid is false if something must be done and a repair can be attempted.
    ///  Typically: ExpressionPropertyValue/IsValid equals Expression/IsValid.
    ///  ConditionalPropertyValue is always valid because there even if Condition is invalid ThenValue and ElseValue can be used.
    /// </summary>
    public bool IsConditionValid
    {
      get
      {
        // Only the first read after a Condition change computes; later reads return the cached
        // result even if the provider would now return a different context.
        if (null == _isConditionValid)
          _isConditionValid = IsValidCondition(_typecontextProvider, _condition, out _errormessage);
        return _isConditionValid.Value;
      }
    }
    /// <summary>
    /// Determine whether the condition is valid: null is not valid and type must be bool.
    /// Sets an errormessage if condition is not valid: may still be valid.
    /// </summary>
    /// <param name="contextProvider"></param>
    /// <param name="condition"></param>
    /// <param name="errormessage"></param>
    /// <returns>condition is not null and IsValid and return type is bool</returns>
    internal static bool IsValidCondition(IProvideTypeContext contextProvider, Expression condition, out string errormessage)
    {
      // Inside this class the provider passed here is always the one the constructors checked as
      // non-null.
      ITypeContext context = contextProvider.GetTypeContext();
      if (null == context)
      {
        errormessage = "No context";
        return false;
      }
      else if (null == condition)
      {
        errormessage = "Condition is null";
        return false;
      }

      Type returnType = null;
      // A new evaluator is used only for type checking and is independent of any evaluator later
      // passed to Eval or TryEval.
      PropertyEvaluator pe = new PropertiesObjectPropertyEvaluator();
      bool bValid = condition.IsValid(context, pe, out returnType, out errormessage);
      // For example, a condition that type-checks with return type int returns false with the type
      // message, even though condition.IsValid succeeded.
      if (bValid && returnType != typeof(bool))
      {
        errormessage = String.Format("Condition should be of type bool");
        return false;
      }
      return bValid;
    }
    /// <summary>
    /// Return message why Condition is not valid.
    /// Empty string, if condition is valid.
    /// </summary>
    public string ErrorMessage
    {
      get
      {
        //Make sure _errormessage is initialized.
        if (this.IsConditionValid)
          return string.Empty;
        return _errormessage;
      }
    }
    /// <summary>
    /// This property can hold an expression.
    /// If the Condition is true, ThenValue is used
    /// otherwise ElseValue is used
    /// </summary>
    public PropertyValue ThenValue
    {
      get { return _thenValue; }
      // The stored branch is a new value built by Create from the argument, not the instance
      // passed in; a later change to that instance does not affect this branch.
      set { _thenValue = Create(value); }
    }
    /// <summary>
    /// This property can hold an expression.
    /// If the Condition is true, ThenValue is used
    /// otherwise ElseValue is used
    /// </summary>
    public PropertyValue ElseValue
    {
      get { return _elseValue; }
      set { _elseValue = Create(value); }
    }
    public override bool IsValid
    {
      get
      {
        // All four checks must hold; the branch getters are dereferenced directly here.
        return _isValid
            && this.IsConditionValid
            && this.ThenValue.IsValid
            && this.ElseValue.IsValid;
      }
      internal set
      {
        this._isValid = value;
      }
    }

    public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      // Only field references and function declarations are searched in the condition; every
      // resource kind is also searched in both branches.
      switch (resourceKind)
      {
        case ResourceKind.FieldReference:
          if (null != this.Condition)
          {
            if (this.Condition.HasVariable(resourceName))
            {
              return true;
            }
          }
          break;
        case ResourceKind.FunctionDeclaration:
          if (null != this.Condition)
          {
            if (this.Condition.HasFunctionDeclaration(resourceName))
            {
              return true;
            }
          }
          break;
      }
      if (null != ThenValue)
      {
        if (ThenValue.HasResource(resourceKind, resourceName, resourceInfo))
        {
          return true;
        }
      }
      if (null != ElseValue)
      {
        if (ElseValue.HasResource(resourceKind, resourceName, resourceInfo))
        {
          return true;
        }
      }
      return false;
    }
    public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      // The count sums the condition and both branches; for example, a field used once in the
      // condition and twice in ThenValue gives 3.
      int count = 0;
      switch (resourceKind)
      {
        case ResourceKind.FieldReference:
          if (null != this.Condition)
          {
            count += this.Condition.GetVariableReferenceCount(resourceName);
          }
          break;
        case ResourceKind.FunctionDeclaration:
          if (null != this.Condition)
          {
            count += this.Condition.GetFunctionDeclarationReferenceCount(resourceName);
          }
          break;
      }
      if (null != this.ThenValue)
      {
        count += this.ThenValue.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
      }
      if (null != this.ElseValue)
      {
        count += this.ElseValue.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
      }
      return count;
    }
    public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
    {
      switch (resourceKind)
      {
        case ResourceKind.FieldReference:
          if (null != this.Condition)
          {
            // The condition lookups receive neither resourceKind nor resourceInfo; results are
            // appended to the shared result list.
            this.Condition.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceName, result);
          }
          break;
        case ResourceKind.FunctionDeclaration:
          if (null != this.Condition)
          {
            this.Condition.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceName, result);
          }
          break;
      }
      if (null != this.ThenValue)
      {
        this.ThenValue.GetResourceReferences(resourceSetName,resourceElementType,resourceElementSubType,resourceElementName,controlName,propertyName,eventName,resourceKind, resourceName, resourceInfo, result);
      }
      if (null != this.ElseValue)
      {
        this.ElseValue.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
      }
    }
    public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
    {
      switch (resourceKind)
      {
        case ResourceKind.FieldReference:
          if (null != this.Condition)
          {
            this.Condition.RenameVariable(oldResourceName, newResourceName);
          }
          break;
        case ResourceKind.FunctionDeclaration:
          if (null != this.Condition)
          {
            this.Condition.RenameFunctionDeclaration(oldResourceName, newResourceName);
          }
          break;
      }
      if (null != this.ThenValue)
      {
        this.ThenValue.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
      }
      if (null != this.ElseValue)
      {
        this.ElseValue.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
      }
    }
    /// <summary>
    /// Only the branches are visited; the condition is left unchanged.
    /// </summary>
    public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo, bool setCurrent)
    {
      if (null != this.ThenValue)
      {
        this.ThenValue.DeleteResource(resourceKind, resourceName, resourceInfo, setCurrent);
      }
      if (null != this.ElseValue)
      {
        this.ElseValue.DeleteResource(resourceKind, resourceName, resourceInfo, setCurrent);
      }
    }
    /// <summary>
    /// The style is passed to both branches; the condition is not affected.
    /// </summary>
    public override void ApplyStyle(Style style)
    {
      if (null != this.ThenValue)
      {
        this.ThenValue.ApplyStyle(style);
      }
      if (null != this.ElseValue)
      {
        this.ElseValue.ApplyStyle(style);
      }
    }

    public override SimplePropertyValue Eval(IContext context, PropertyEvaluator propertyEvaluator)
    {
      // Short-circuiting means a null context skips the validity computation and goes straight to
      // ElseValue.
      bool conditionTrue = null != context
          && IsConditionValid;
      if (conditionTrue)
      {
        object value;
        string message;
        // The evaluation message is discarded; a failed evaluation, a non-bool result or false all
        // select ElseValue.
        conditionTrue = Condition.TryEval(context, propertyEvaluator, out value, out message);
        // For example, a condition that evaluates to a boxed int 1 is not a bool and so selects
        // ElseValue.
        conditionTrue = conditionTrue
          && value is bool
          && ((bool)value);
      }
      if (conditionTrue)
      {
        return ThenValue.Eval(context, propertyEvaluator);
      }
      else
      {
        return ElseValue.Eval(context, propertyEvaluator);
      }
    }

    /// <summary>
    /// Try to evaluate primitive property value using context
    /// </summary>
    /// <param name="context"></param>
    /// <param name="propertyEvaluator"></param>
    /// <param name="result"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator
      , out SimplePropertyValue result, out string message)
    {
      // Unlike Eval, this tracks whether the condition could be used at all, separately from
      // whether it was true.
      bool conditionValid = null != context
          && IsConditionValid;
      object value = null;
      if (conditionValid)
      {
        conditionValid = Condition.TryEval(context, propertyEvaluator, out value, out message);
        // A condition that evaluates to false stays usable, so ElseValue is chosen and the method
        // can still report success.
        conditionValid = conditionValid && value is bool;
      }
      // The cast is reached only when value is already known to be a bool.
      if (conditionValid && ((bool)value))
      {
        return ThenValue.TryEval(context, propertyEvaluator, out result, out message);
      }
      else
      {
        bool success = ElseValue.TryEval(context, propertyEvaluator, out result, out message);
        // When the condition could not be used but ElseValue succeeds, result still holds the else
        // value while the method returns false, and message is replaced by the cached
        // _errormessage.
        if (success && !conditionValid)
          message = _errormessage;
        // For example, with a null context and a successful ElseValue, the caller gets the else
        // result together with a false return.
        return conditionValid && success;
      }
    }

    /// <summary>
    /// In pretty-print mode the output goes onto separate lines: nested values are indented by two
    /// more spaces and always written with quotes; the compact form has the shape IF cond THEN a
    /// ELSE b ENDIF.
    /// </summary>
    internal override void AddString(StringBuilder builder, bool addQuotes = false, bool prettyPrint = false, int indentLevel = 0)
    {
      if (prettyPrint)
      {
        // indentLevel is a count of spaces, not of nesting levels.
        string indent = new string(' ', indentLevel);
        builder.Append(indent);
        builder.Append("IF ");
        if (null != Condition)
        {
          builder.Append(Condition.ToString());
          builder.Append(" ");
        }
        builder.AppendLine("THEN ");
        if (null != ThenValue)
        {
          ThenValue.AddString(builder, true, true, indentLevel + 2);
          builder.AppendLine(" ");
        }
        builder.Append(indent);
        builder.AppendLine("ELSE ");
        if (null != ElseValue)
        {
          ElseValue.AddString(builder, true, true, indentLevel + 2);
          builder.AppendLine(" ");
        }
        builder.Append(indent);
        builder.Append("ENDIF");
      }
      else
      {
        builder.Append("IF ");
        if (null != Condition)
        {
          builder.Append(Condition.ToString());
          builder.Append(" ");
        }
        builder.Append("THEN ");
        if (null != ThenValue)
        {
          ThenValue.AddString(builder, true);
          builder.Append(" ");
        }
        builder.Append("ELSE ");
        if (null != ElseValue)
        {
          ElseValue.AddString(builder, true);
          builder.Append(" ");
        }
        builder.Append("ENDIF");
      }
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      // Wraps the compact form in braces, giving the shape {Expression IF cond THEN a ELSE b
      // ENDIF}.
      builder.Append("{Expression ");
      AddString(builder);
      builder.Append("}");
      return builder.ToString();
    }
    public string ExpressionAsString
    {
      get
      {
        StringBuilder builder = new StringBuilder();
        // The multi-line form starts at indent 0 and has no surrounding braces.
        AddString(builder, false, true, 0);
        return builder.ToString();
      }
    }
  }
}
