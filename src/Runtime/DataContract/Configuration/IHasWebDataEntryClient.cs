/*
 * Declares a read-write WebDataEntryClient string setting for a configuration record.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IHasWebDataEntryClient
    {
        string WebDataEntryClient { get; set; }

    }
}
