/*
 * Management action that carries a read-write SummaryName string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISummaryResponseAction : ICatiManagementAction
    {
        string SummaryName { get; set; }
    }
}
