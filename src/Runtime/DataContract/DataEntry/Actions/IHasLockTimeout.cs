#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Describes a lock that is an extension of LockID. This determines what the lock timeout of the lock is.
  /// </summary>
  public interface IHasLockTimeout
  {
    /// <summary>
    /// Gets or sets the desired lifetime of the lock. If ommited the server uses its default lock timeout duration.
    /// </summary>
    int LockTimeout
    {
      // An int cannot be null, so an omitted value reads as zero on this side.
      get;
      set;
    }
  }
}
