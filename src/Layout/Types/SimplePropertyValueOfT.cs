/*
 * Holds a property value typed as T on top of the untyped SimplePropertyValue base, keeping it in
 * _typedValue and exposing it both as T and as object. A value can come from the parent's default,
 * a serialized value, a constant expression evaluated through the parent, a copy of another value,
 * or a T set explicitly. Assigning Value goes through SetValue, which asks the base's IsValidValue
 * first and only then stores the value.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
    public class SimplePropertyValue<T> : SimplePropertyValue
    {
        private T _typedValue;

        internal SimplePropertyValue(Property<T> parent):
            this(parent, parent.DefaultValue)
        {
        }

        internal SimplePropertyValue(Property<T> parent, SerializedValue definition) :
            base(parent, definition)
        {
        }

        internal SimplePropertyValue(Property<T> parent, ConstantExpression definition) :
            base(parent, GetValue(parent, definition))
        {
        }

        internal SimplePropertyValue(Property<T> parent, SimplePropertyValue<T> other):
            base(parent, other)
        {
        }

        internal SimplePropertyValue(Property<T> parent, T value):
            base(parent)
        {
            SetTypedExplicit(value);
        }

        /// <summary>
        /// Throws on a null expression. With a parent, the parent evaluates the expression;
        /// otherwise the expression evaluates itself.
        /// </summary>
        internal static object GetValue(Property<T> parent, ConstantExpression definition)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");

            if (parent != null)
                return parent.GetValue(definition);

            return definition.GetValue();
        }

        /// <summary>
        /// Null when the base's parent is not a Property&lt;T&gt;.
        /// </summary>
        internal Property<T> TypedParent
        {
            get { return _parent as Property<T>; }
        }

        public T TypedValue
        {
            get { return _typedValue; }
            // Writes the field directly and skips the validation that SetValue applies.
            internal set { _typedValue = value; }
        }

        public void SetTypedExplicit(T value)
        {
            SetExplicit(value);
        }

        public override object Value
        {
            get { return TypedValue; }
            internal set
            {
                SetValue(value, false);
            }
        }

        /// <summary>
        /// An accepted value is cast from object to T, which throws if the object is not a T. When
        /// validation reports an override, the value is flagged valid; otherwise the flag is reset
        /// through ClearIsValid.
        /// </summary>
        protected internal override void SetValue(object value, bool isInitialValue)
        {
            string invalidReason;
            bool overriden;

            if (IsValidValue(value, isInitialValue, out invalidReason, out overriden))
            {
                TypedValue = (T)value;

                if (overriden)
                    IsValid = true;
                else
                    ClearIsValid();
            }
            else
            {
                // A rejected value keeps the previous one and marks the value invalid.
                IsValid = false;
            }
        }
    }
}
