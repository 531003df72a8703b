/*
 * Gives an implementer a readable and writable lock identifier, held as a string.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;

  public interface IHasLockID
  {
    string LockID
    {
      get;
      set;
    }
  }
}
