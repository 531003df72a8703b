/*
 * Click contract whose OnClick is an ActionsEventHandler4, alongside the GetOnClick it inherits.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasOnClick4 : IHasGetOnClick
    {
        ActionsEventHandler4 OnClick { get; set; }
    }
}
