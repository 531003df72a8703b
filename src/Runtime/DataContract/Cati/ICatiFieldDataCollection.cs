/*
 * Field data in two parts, column metadata and per-record values, which are read separately.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;

    public interface ICatiFieldDataCollection
    {
        IEnumerable<ICatiFieldMeta> GetFieldMeta();

        IEnumerable<ICatiRecordFieldData> GetRecords();
    }
}
