/*
 * Action contract whose only property is a settable group name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IGotoGroupAction
    {
        string GroupName { get; set; }
    }
}
