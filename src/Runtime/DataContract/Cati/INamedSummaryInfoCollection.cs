/*
 * Pairs a name with the summary collection that it labels.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface INamedSummaryInfoCollection
    {
        string Name { get; set; }

        ISummaryInfoCollection GetSummaryInfoCollection();
    }
}
