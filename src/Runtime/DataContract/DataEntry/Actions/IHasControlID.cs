/*
 * Gives an implementer a readable and writable control identifier string.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  public interface IHasControlID
  {
    string ControlID
    {
      get;
      set;
    }
  }
}
