/*
 * Exposes lookup results as stored records plus a result count and start index.
 */
namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using PritaNor.Blaise.Data.Shared;

    public interface ILookupResults
    {
        IStoredRecords DataRecords { get; }

        int NumberOfResults { get; }

        int StartIndex { get; }
    }
}
