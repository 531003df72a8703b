namespace PritaNor.Blaise.Meta.Runtime
{ 
    using System.Collections.Generic;

    /// <summary>
    /// Collection of DataEntrySettings objects
    /// </summary>
    public interface IDataEntrySettingsCollection : IEnumerable<IDataEntrySettings>
    {
        /// <summary>
        /// Returns the number of DataEntrySettings in this collection
        /// </summary>
        int Count { get;}

        /// <summary>
        /// Gets DataEntrySettings at the specified index
        /// </summary>
        /// <param name="index">Index of the DataEntrySettings in collection</param>
        IDataEntrySettings this[int index] { get;}

        /// <summary>
        /// Find the index of the specified DataEntrySettings
        /// </summary>
        /// <param name="name">Name of the DataEntrySettings to find</param>
        int IndexOf(string name);
    }
}
