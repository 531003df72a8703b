namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// The kind of texts given on the categories of an enumeration; None means the categories have
    /// no texts.
    /// </summary>
    public enum EnumTextType
    {
        None,
        Simple,
        Composed,
        /// <summary>
        /// The kind of texts differs by mode.
        /// </summary>
        Auto
    }
}
