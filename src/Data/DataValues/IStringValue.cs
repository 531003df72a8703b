namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IStringValue interface that provides a string basic datavalue.
    /// </summary>
    public interface IStringValue : IDataValue<string>
    {
    }
}
