namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IIntegerValue interface that provides an integer (decimal) basic datavalue.
    /// </summary>
    public interface IIntegerValue : IDataValue<decimal>
    {
    }
}
