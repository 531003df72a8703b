/*
 * PropertyValue is the abstract base for the value held by one owning Property. Styleability,
 * value type and every validation check are answered by delegating to that parent. Subclasses
 * supply style application, resource bookkeeping, text rendering and evaluation against a context.
 * ToString is built on the subclass's AddString.
 */
namespace PritaNor.Blaise.Layout.Types
{
  using PritaNor.Blaise.Layout.Expressions;
  using PritaNor.Blaise.Layout.Shared;
  using System;
  using System.Collections.Generic;
  using System.Text;

  public abstract class PropertyValue
  {
    #region Fields

    internal Property    _parent;

    #endregion

    #region Constructors

    /// <summary>
    /// The parent is mandatory; the null check is what lets every delegating member below
    /// dereference _parent without testing it.
    /// </summary>
    protected PropertyValue(Property parent)
    {
      if (parent == null)
        throw new ArgumentNullException("parent");

      _parent = parent;
    }

    #endregion

    #region Properties

    public Boolean IsStyleable { get { return _parent.IsStyleable; } }
    public Boolean IsCurrentable { get { return _parent.IsCurrentable; } }
    public Boolean IsEmptyAllowed { get { return _parent.IsEmptyAllowed; } }

    /// <summary>
    /// Subclasses decide validity. Only code inside the assembly may change it.
    /// </summary>
    public abstract Boolean IsValid { get; internal set; }

    public Type ValueType { get { return _parent.ValueType; } }

    /// <summary>
    /// The value known without evaluating: a simple value's own value, otherwise null (unresolved).
    /// </summary>
    internal Object _simpleValueResolving { get { return this is SimplePropertyValue ? ((SimplePropertyValue)this).Value : null; } }

    #endregion

    #region Public Methods

    public abstract void ApplyStyle(Style style);

    public Boolean IsValidValue(object value) { return _parent.IsValidValue(value); }
    public Boolean IsValidValue(object value, out String message) { return _parent.IsValidValue(value, out message); }
    internal Boolean IsValidValue(object value, Boolean isInitialValue, out String message) { return _parent.IsValidValue(value, isInitialValue, out message); }
    internal Boolean IsValidValue(object value, Boolean isInitialValue, out String message, out Boolean isContextComplete) { return _parent.IsValidValue(value, isInitialValue, out message, out isContextComplete); }
    public Boolean IsValidValue(string value) { return _parent.IsValidValue(value); }

    public abstract Boolean HasResource(ResourceKind resourceKind, String resourceName, Object resourceInfo);
    public abstract Int32 GetResourceReferenceCount(ResourceKind resourceKind, String resourceName, Object resourceInfo);
    /// <summary>
    /// Matches are appended to the caller's result list rather than returned, so one list can
    /// collect references across many values.
    /// </summary>
    public abstract void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result);
    public abstract void RenameResource(ResourceKind resourceKind, String oldResourceName, String newResourceName, Object resourceInfo);
    public abstract void DeleteResource(ResourceKind resourceKind, String resourceName, Object resourceInfo, Boolean setCurrent);

    #endregion

    /// <summary>
    /// AddString appends the textual form to the builder. The defaults add no quotes, do no pretty
    /// printing and use indent level zero.
    /// </summary>
    internal abstract void AddString(StringBuilder builder, Boolean addQuotes = false, Boolean prettyPrint = false, Int32 indentLevel = 0);

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      // ToString renders with all of AddString's defaults.
      AddString(builder);
      return builder.ToString();
    }

    public abstract SimplePropertyValue Eval(IContext context, PropertyEvaluator propertyEvaluator);
    /// <summary>
    /// Like Eval, this reduces the value to a SimplePropertyValue, but it reports the outcome as a
    /// bool with a message.
    /// </summary>
    public abstract bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message);
  }
}
