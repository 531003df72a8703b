using System;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IDateValue interface that provides a date (DateTime) basic datavalue.
    /// </summary>
    public interface IDateValue : IDataValue<DateTime>
    {
    }
}
