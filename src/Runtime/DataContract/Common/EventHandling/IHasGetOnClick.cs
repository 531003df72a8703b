/*
 * Contract whose GetOnClick returns the click handler as an IHasGetActions source of actions.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasGetOnClick
    {
        IHasGetActions GetOnClick();
    }
}
