#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class ExpressionValue(T)</title>
    /// <description>Contains an untyped value and expression type.  Used in procedures.</description>
    /// <inheritance>Object, Expression(T)</inheritance>
    /// <hierarchy>Data Structure/Expression</hierarchy>
    /// </publicRef>
    public abstract class ExpressionValue<T> : Expression, IExpressionValue<T>
    {
        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the expression type.</description>
        /// </publicRef>
        public abstract ExpressionType ExpressionType { get; }

        /// <summary>
        /// Base constructor for typed values; stores the value and the status passed in.
        /// </summary>
        protected ExpressionValue(T value, ExpressionStatus status) : base(status)
        {
            this._value = value;
        }

        /// <summary>
        /// Values built without an explicit status start as Correct; GetDefaultValue overwrites
        /// this afterwards.
        /// </summary>
        protected ExpressionValue(T value) : this(value, ExpressionStatus.Correct)
        {
        }

        protected ExpressionValue() : this(default(T))
        {
        }

        /// <publicRef>
        /// <title>Value Property</title>
        /// <description> Specifies the value of the T value.</description>
        /// </publicRef>
        public virtual T Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// The base check compares only the expression types, not the values; subclasses override
        /// it to compare values.
        /// </summary>
        public virtual bool Equals(IExpressionValue value)
        {
            return this.HasSameType(value);
        }

        internal bool HasSameType(IExpressionValue value)
        {
            return (value != null) && (this.ExpressionType == value.ExpressionType);
        }

        /// <publicRef>
        /// <title>ExpressionKind Property</title>
        /// <description> Specifies the expression's structure kind.</description>
        /// </publicRef>
        public override ExpressionKind ExpressionKind
        {
            get
            {
                return ExpressionKind.ExpressionValue;
            }
        }

        /// <publicRef>
        /// <title>UntypedValue Property</title>
        /// <description> Specifies the untyped value of the expression.</description>
        /// </publicRef>
        public object UntypedValue
        {
            get
            {
                // Boxes value types such as decimal and DateTime on each read.
                return this.Value;
            }
        }

        private T _value;
    }
}
