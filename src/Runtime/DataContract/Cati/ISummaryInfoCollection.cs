/*
 * Summary table made of column header strings and an array of entries.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface ISummaryInfoCollection
    {
        string[] ColumnHeaders { get; set; }

        ISummaryInfo[] GetValues();
    }
}
