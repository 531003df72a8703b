/*
 * Adds a read-write ServerPark string to the base CATI action contract.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ICatiManagementAction : ICatiAction
    {
        string ServerPark { get; set; }
    }
}
