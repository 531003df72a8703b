namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a string range with both bounds.
    /// </summary>
    public interface IMinMaxStringRange : IMinValueStringRange, IMaxValueStringRange
    {
    }
}
