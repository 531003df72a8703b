/*
 * Click contract whose OnClick is an ActionsEventHandler3, alongside the GetOnClick it inherits.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasOnClick3 : IHasGetOnClick
    {
        ActionsEventHandler3 OnClick { get; set; }
    }
}
