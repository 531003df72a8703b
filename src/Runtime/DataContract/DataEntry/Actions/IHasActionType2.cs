/*
 * Lets an action report its kind as a read-only ActionType2 value.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;

  public interface IHasActionType2
  {
    ActionType2 ActionType
    {
      get;
    }
  }
}
