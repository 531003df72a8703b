/*
 * Exposes streamed records only through one read-only string form.
 */
namespace PritaNor.Blaise.Runtime.RulesEngine
{
    public interface IStreamedRecords
    {
        string AsString { get; }
    }
}
