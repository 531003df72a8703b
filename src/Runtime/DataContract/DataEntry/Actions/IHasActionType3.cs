/*
 * Lets an action report its kind using the wider ActionType3 set.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    public interface IHasActionType3
    {
        ActionType3 ActionType { get; }
    }
}
