namespace PritaNor.Blaise.Shared.Collections
{
    public interface IIdentifiableObject
    {
        /// <summary>
        /// Key for the object.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Changes the value later returned by Key.
        /// </summary>
        void SetKey(string value);
    }
}
