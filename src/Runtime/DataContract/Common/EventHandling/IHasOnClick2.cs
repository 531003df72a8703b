/*
 * Click contract whose OnClick is an ActionsEventHandler2, alongside the GetOnClick it inherits.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasOnClick2 : IHasGetOnClick
    {
        ActionsEventHandler2 OnClick { get; set; }
    }
}
