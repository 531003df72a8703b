namespace PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic
{
    /// <summary>
    /// Helpers for rewriting old contracts into the dated contract namespaces.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// The year/month postfix of a dated contract namespace, e.g. "/2013/03".
        /// </summary>
        internal static string GetYearMonthPostFix(int year, int month)
        {
            return string.Format("/{0:0000}/{1:00}", year, month);
        }
    }
}
