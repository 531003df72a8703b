/*
 * Groups a record's open fields under a record ID, enumerable in full or looked up by field name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    public interface IRecordOpenFields : IEnumerable<IOpenField>
    {
        string RecordID { get; }

        IOpenField GetOpenField(string fieldName);
    }
}
