/*
 * Declares a read-write array of Mode entries for a configuration record.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IHasModes
    {
        Mode[] Modes { get; set; }

    }
}
