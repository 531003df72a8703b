namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IRealValue interface that provides a real (decimal) basic datavalue.
    /// </summary>
    public interface IRealValue : IDataValue<decimal>
    {
    }
}
