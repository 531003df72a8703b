/*
 * Declares a single settable KeyValue string on the implementer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasKeyValue
	{
		string KeyValue { get; set; }
	}
}
