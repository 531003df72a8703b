using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines interface of a Time type
    /// </summary>
    public interface ITimeType : IValueType<DateTime>
    {
    }
}
