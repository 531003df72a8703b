/*
 * Action-response action that also carries a read-write CatiState value.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISelectFormAction : IActionResponseAction
    {
        CatiState State { get; set; }
    }
}
