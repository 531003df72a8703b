/*
 * Binds a conditional property value to a Property<T> and picks the concrete type of each branch.
 * Each Create override checks the runtime type of the expression or value it is given. Simple and
 * serialized inputs become SimplePropertyValue<T>, nested conditionals become new
 * ConditionalPropertyValue<T> instances, and any other expression becomes
 * ExpressionPropertyValue<T>. Nested values reuse the same type context provider.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// PropertyValue that conditionally returns another PropertyValue
  /// </summary>
  public class ConditionalPropertyValue<T> : ConditionalPropertyValue
  {
    protected internal Property<T> TypedParent
    {
      // Yields null if the stored parent is not a Property<T>.
      get { return _parent as Property<T>; }
    }

    protected internal ConditionalPropertyValue(Property<T> parent, IProvideTypeContext typecontext, ConditionalExpression definition)
      : base(parent, typecontext, definition)
    {}
    protected internal ConditionalPropertyValue(Property<T> parent, IProvideTypeContext typecontext, ConditionalPropertyValue<T> other)
      : base(parent, typecontext, other)
    {}
    protected internal ConditionalPropertyValue(Property<T> parent, IProvideTypeContext typecontext, Expression condition)
      : base(parent, typecontext, condition)
    {}

    protected internal override PropertyValue Create(Expression definition)
    {
      if (null == definition)
        throw new ArgumentNullException("definition");

      // Serialized and constant expressions are checked first; any expression kind not listed
      // falls through to ExpressionPropertyValue<T>.
      if (definition is SerializedValue)
        return new SimplePropertyValue<T>(this.TypedParent, definition as SerializedValue);
      else if (definition is ConstantExpression)
        return new SimplePropertyValue<T>(this.TypedParent, definition as ConstantExpression);
      else if (definition is ConditionalExpression)
        return new ConditionalPropertyValue<T>(this.TypedParent, _typecontextProvider, definition as ConditionalExpression);
      else
        return new ExpressionPropertyValue<T>(this.TypedParent, _typecontextProvider, definition);
    }
    protected internal override PropertyValue Create(PropertyValue other)
    {
      if (null == other) throw new ArgumentNullException("other");

      // A value whose generic type differs from T casts to null before reaching the copy
      // constructor, and anything that is neither simple nor expression is treated as a
      // conditional.
      if (other is SimplePropertyValue)
        return new SimplePropertyValue<T>(this.TypedParent, other as SimplePropertyValue<T>);
      if (other is ExpressionPropertyValue)
        return new ExpressionPropertyValue<T>(this.TypedParent, _typecontextProvider, other as ExpressionPropertyValue<T>);
      else
        return new ConditionalPropertyValue<T>(this.TypedParent, _typecontextProvider, other as ConditionalPropertyValue<T>);
    }
    protected internal override PropertyValue Create()
    {
      // Default branch used by the condition-only constructor.
      return new SimplePropertyValue<T>(this.TypedParent);
    }
  }
}
