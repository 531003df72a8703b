#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Describes a lock that is an extension of LockID. This determines whether the record should be locked on load.
  /// </summary>
  public interface IHasPreserveRecordLock
  {
    /// <summary>
    /// Gets or sets a value indicating whether the record should be locked after it has been loaded.
    /// </summary>
    bool PreserveRecordLock
    {
      // Applies when a record is loaded; has no effect unless a lock identifier is used.
      get;
      set;
    }
  }
}
