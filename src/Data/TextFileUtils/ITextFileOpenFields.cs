/*
 * Fetches a record's open fields either by primary key value or by form ID.
 */
namespace PritaNor.Blaise.Data.TextFileUtils
{
    public interface ITextFileOpenFields
    {
        IRecordOpenFields GetRecordOpenFields(string primaryKeyValue);
        IRecordOpenFields GetRecordOpenFields(int formID);
    }
}
