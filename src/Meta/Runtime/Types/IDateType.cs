using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines interface of a Date type
    /// </summary>
    public interface IDateType : IValueType<DateTime>
    {
    }
}
