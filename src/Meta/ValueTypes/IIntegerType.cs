namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for integer based types.
    /// </summary>
    public interface IIntegerType : INumberType
    {
    }
}
