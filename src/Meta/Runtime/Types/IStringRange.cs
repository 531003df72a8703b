namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a string range.
    /// </summary>
    public interface IStringRange : IRange<string>
    {
        /// <summary>
        /// Whether the range can serve as an array index range.
        /// </summary>
        bool IsIndexRange { get; }
    }
}
