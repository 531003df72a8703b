/*
 * Describes one field by its name, function and data type, all held as strings.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface ICatiFieldMeta
    {
        string FieldName { get; set; }
        string Function { get; set; }
        string DataType { get; set; }
    }
}
