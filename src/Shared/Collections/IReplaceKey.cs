namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Represents an object that allows one of it's keys to be changed (most likely during the save process.)
    /// </summary>
    public interface IReplaceKey
    {
        /// <summary>
        /// Called when an object key could change during a save.
        /// </summary>
        bool ReplaceKey(string oldKey, string newKey);
    }
}
