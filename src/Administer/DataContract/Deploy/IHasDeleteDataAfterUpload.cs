/*
 * Exposes the DeleteDataAfterUpload flag; the ServerParkDefinition201603 copy constructor reads it
 * through this interface.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasDeleteDataAfterUpload
	{
		bool DeleteDataAfterUpload { get; set; }
	}
}
