/*
 * Wraps one EventHandler delegate as event arguments; the handler is set by the constructor and
 * only read afterwards.
 */
using System;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  [Obsolete("use Layout.Actions.ActionsEventArgs instead")]
  public class EventHandlerEventArgs : EventArgs
  {
    private EventHandler _handler;

    public EventHandlerEventArgs(EventHandler handler)
    {
      _handler = handler;
    }

    public EventHandler Handler
    {
      get { return _handler; }
    }
  }
}
