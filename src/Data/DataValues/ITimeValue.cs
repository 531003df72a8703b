using System;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// ITimeValue interface that provides a time (DateTime) basic datavalue.
    /// </summary>
    public interface ITimeValue : IDataValue<DateTime>
    {
    }
}
