/*
 * One summary entry, identified by a read-write name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface ISummaryInfo
    {
        string Name { get; set; }
    }
}
