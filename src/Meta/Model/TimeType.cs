/*
 * Wraps a runtime time value type in the meta model: it reports the Time type structure and
 * returns the wrapped object, typed as the runtime TimeType, through both AsValueType and
 * GetValueType.
 */
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
    public class TimeType : ConvertibleValueType<System.DateTime>, ITimeType
    {
        public TimeType()
            : base(new ValueTypes.TimeType())
        {
        }

        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Time; }
        }

        public new ValueTypes.TimeType AsValueType
        {
            // The as-cast gives null if the stored object is some other runtime value type, rather
            // than throwing.
            get { return _valueType as ValueTypes.TimeType; }
        }

        public override ValueTypes.ValueType GetValueType()
        {
            return AsValueType;
        }
    }
}
