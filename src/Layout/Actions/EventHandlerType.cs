/*
 * Tells the two kinds of event handler apart: action lists or named handlers.
 */
namespace PritaNor.Blaise.Layout.Actions
{
    public enum EventHandlerType
    {
        ActionsEventHandler,
        HandlerEventHandler
    }
}
