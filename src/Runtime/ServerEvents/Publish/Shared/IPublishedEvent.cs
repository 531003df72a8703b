/*
 * Contract for published events: each exposes a topic name and message text.
 */
namespace PritaNor.Blaise.Runtime.ServerEvents.Publish.Shared
{
    public interface IPublishedEvent
    {
        string TopicName { get; }
        string Message { get; }
    }
}
