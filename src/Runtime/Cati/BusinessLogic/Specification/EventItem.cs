/*
 * Names an event together with the handler method and the ProgId used to reach it.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class EventItem
    {
        public string EventName { get; set; }
        public string EventHandlerMethodName { get; set; }
        public string EventHandlerProgId { get; set; }
    }
}
