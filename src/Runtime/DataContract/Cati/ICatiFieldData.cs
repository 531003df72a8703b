/*
 * One field value together with its status, both held as strings.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface ICatiFieldData
    {
        string Value { get; set; }
        string Status { get; set; }
    }
}
