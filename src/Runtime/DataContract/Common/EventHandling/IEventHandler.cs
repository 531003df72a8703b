/*
 * Minimal event handler contract that exposes only a settable name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IEventHandler
    {
        string Name { get; set; }
    }
}
