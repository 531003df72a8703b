using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Represents a generic object.
    /// </summary>
    public interface IHasCoreDataInterface
    {
        /// <summary>
        /// Returns a <see cref="PritaNor.Blaise.Data.Interface.DataInterface"/> object of the underlying RDBMS
        /// </summary>
        PritaNor.Blaise.Data.Interface.DataInterface CoreDataInterface { get; }
    }

    /// <summary>
    /// Has information about the current record of an object
    /// </summary>
    public interface IHasLastRecord
    {
        /// <summary>
        /// Returns true if the last record of the object is the current record
        /// </summary>
        bool LastRecord { get; }
    }
}
