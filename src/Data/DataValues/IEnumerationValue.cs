namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// IEnumerationValue interface that provides an enumeration (int) basic datavalue.
    /// </summary>
    public interface IEnumerationValue : IDataValue<int>
    {
    }
}
