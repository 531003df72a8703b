/*
 * Abstract base for Blaise types that supply their underlying value type through GetValueType.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using System;

namespace PritaNor.Blaise.Meta.Model
{
    public abstract class BaseType : BlaiseType, IValueType
    {
        protected BaseType() : base()
        {
        }

        public abstract PritaNor.Blaise.Meta.ValueTypes.ValueType GetValueType();
    }
}
