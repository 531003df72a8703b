/*
 * Action contract carrying the name of a style as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetStyleAction
    {
        string StyleName { get; set; }
    }
}
