namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    /// <summary>
    /// Tells whether an IndexOf result found the item.
    /// </summary>
    internal static class IndexExtensions
    {
        internal static bool IsValidIdx(this int index)
        {
            return index >= 0;
        }
    }
}
