namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Constants and methods for data context handling.
    /// </summary>
    public static class DataContext
    {
        public const string NotCheckedName = "NotChecked";

        public const string CleanName = "Clean";

        public const string DirtyName = "Dirty";

        public const string SuspectName = "Suspect";

        public const string UnprocessedName = "Unprocessed";

        /// <summary>
        /// Gets a list of all validation status names in increasing status order.
        /// </summary>
        public static readonly string[] ValidationStatusNames = new string[] { NotCheckedName, CleanName, DirtyName, SuspectName };
    }
}
