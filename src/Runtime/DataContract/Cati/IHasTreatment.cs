/*
 * Mixin contract that exposes a read-write Treatment string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasTreatment
    {
        string Treatment { get; set; }
    }
}
