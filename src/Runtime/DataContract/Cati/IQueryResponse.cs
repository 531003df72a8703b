/*
 * Paged query result, holding a DataTable page, the total record and page counts, and the record
 * range that the page covers.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using System.Data;

    public interface IQueryResponse : ICatiResponse, IHasGetResult
    {
        DataTable Table { get; set; }

        int TotalRecords { get; set; }

        int TotalPages { get; set; }

        int RecordFrom { get; set; }

        int RecordTo { get; set; }
    }
}
