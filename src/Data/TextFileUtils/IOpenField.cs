/*
 * Pairs a field name with its string value; both can be reassigned.
 */
namespace PritaNor.Blaise.Data.TextFileUtils
{
    public interface IOpenField
    {
        string FieldName { get; set; }
        string Value { get; set; }
    }
}
