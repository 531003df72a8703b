/*
 * Action contract whose only property is a settable URI string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IGotoUriAction
    {
        string Uri { get; set; }
    }
}
