using System;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for the date type.
    /// </summary>
    public interface IDateType : IConvertibleValueType<DateTime>
    {
    }
}
