/*
 * Action contract carrying a language as a single settable string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetLanguageAction
    {
        string Language { get; set; }
    }
}
