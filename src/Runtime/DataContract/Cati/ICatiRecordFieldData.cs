/*
 * One record, made of its primary key string and that record's field values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;

    public interface ICatiRecordFieldData
    {
        string PrimaryKey { get; set; }
        IEnumerable<ICatiFieldData> GetFieldValues();
    }
}
