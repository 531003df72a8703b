/*
 * Lets any implementer expose a read-write string naming its active mode.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
    public interface IHasActiveMode
    {
        string ActiveMode { get; set; }
    }
}
