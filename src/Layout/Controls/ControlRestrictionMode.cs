namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Restriction mode.
    /// </summary>
    public enum ControlRestrictionMode
    {
        /// <summary>
        /// No restrictions.
        /// </summary>
        None = 0,
        /// <summary>
        /// Must have a Table parent.
        /// </summary>
        TableChild = 1,
        /// <summary>
        /// Must have a Row parent.
        /// </summary>
        RowChild = 2,
        /// <summary>
        /// Must not contain rows
        /// </summary>
        NoTableRows = 3,
    }
}
