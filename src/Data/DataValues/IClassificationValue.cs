namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IClassificationValue interface that provides a classification code (string) basic datavalue.
    /// </summary>
    public interface IClassificationValue : IDataValue<string>
    {
    }
}
