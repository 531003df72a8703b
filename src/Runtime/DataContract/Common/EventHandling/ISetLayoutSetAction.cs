/*
 * Action contract whose only property is a settable layout set name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetLayoutSetAction
    {
        string LayoutSetName { get; set; }
    }
}
