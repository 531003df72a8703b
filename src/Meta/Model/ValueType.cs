/*
 * Generic base for meta-model value types. It holds a runtime ValueType<T> and forwards IsValid to
 * it; subclasses supply that object through the protected constructor.
 */
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
    public abstract class ValueType<T> : BaseType, IValueType, ValueTypes.IValueType<T>
    {
        internal ValueTypes.ValueType<T> _valueType;

        public virtual bool IsValid(T value)
        {
            return _valueType.IsValid(value);
        }

        protected ValueType()
        {
        }

        protected ValueType(ValueTypes.ValueType<T> valueType)
        {
            _valueType = valueType;
        }
    }
}
