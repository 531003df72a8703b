/*
 * Declares a read-write DataChecksum string for configuration records that carry one.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IHasDataChecksum
    {
        string DataChecksum { get; set; }

    }
}
