/*
 * Exposes named summary collections as one array.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface ISummaryInfoCollectionDictionary
    {
        INamedSummaryInfoCollection[] GetSummaryInfo();
    }
}
