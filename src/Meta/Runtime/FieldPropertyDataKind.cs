namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Enumeration of Blaise core language types
    /// </summary>
    public enum FieldPropertyDataKind
    {
        /// <summary>
        /// Property value will default to null after data editing.
        /// </summary>
        Temporary = 0,

        /// <summary>
        /// Property value will never be modified after data editing.
        /// </summary>
        Persistent = 1
    }
}
