#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Describes a lock that is an extension of LockID. This determines whether the old lock id is kept and reused or whether a new lock id is created.
  /// </summary>
  public interface IHasKeepLocked
  {
    /// <summary>
    /// Gets or sets a value indicating whether a new lock should be created or the lock id should be kept.
    /// </summary>
    bool KeepLocked
    {
      // Only meaningful together with a lock identifier from IHasLockID.
      get;
      set;
    }
  }
}
