/*
 * Contract exposing a settable OnClick handler of type EventHandler.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasOnClick
    {
        EventHandler OnClick { get; set; }
    }
}
