/*
 * Action contract carrying the name of a custom page kind as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IShowCustomPageAction
    {
        string PageKindName { get; set; }
    }
}
