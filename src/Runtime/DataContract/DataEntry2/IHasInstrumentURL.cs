/*
 * Pairs a settable InstrumentURL string with a settable WebDataEntryClient string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasInstrumentURL
	{
		string InstrumentURL { get; set; }
		string WebDataEntryClient { get; set; }
	}
}
