namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a number range with both bounds.
    /// </summary>
    public interface IMinMaxNumberRange : IMinValueNumberRange, IMaxValueNumberRange
    {
    }
}
