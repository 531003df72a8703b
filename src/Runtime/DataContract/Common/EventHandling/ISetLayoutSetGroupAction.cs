/*
 * Action contract whose only property is a settable layout set group name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetLayoutSetGroupAction
    {
        string LayoutSetGroupName { get; set; }
    }
}
