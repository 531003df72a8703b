using System;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for the time type.
    /// </summary>
    public interface ITimeType : IConvertibleValueType<DateTime>
    {
    }
}
