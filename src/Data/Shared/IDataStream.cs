/*
 * A byte array plus a nullable form ID, as listed by IQueryStreamResult.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public interface IDataStream
	{
		byte[] Value { get; }
		int? FormID { get; }
	}
}
