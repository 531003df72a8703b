/*
 * Mixin contract that exposes the dial result as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasDialResult
    {
        string DialResult { get; set; }
    }
}
