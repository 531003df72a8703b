namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// This interface describes a generic range in the BKP metadata model
    /// </summary>
    public interface IRange
    {
        /// <summary>
        /// Tells which range interface this range can be cast to.
        /// </summary>
        RangeKind Kind { get; }
    }
}
