/*
 * Action contract carrying a Parallel value, held as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetParallelAction
    {
        string Parallel { get; set; }
    }
}
