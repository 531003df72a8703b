/*
 * Obsolete control contract that raises HandleEvent with EventHandlerEventArgs. Its attribute
 * points callers to IActionsControl instead.
 */
using System;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    [Obsolete("use Layout.Actions.IActionsControl instead")]
    public interface IEventHandlerControl
    {
        event EventHandler<EventHandlerEventArgs> HandleEvent;
    }
}
