/*
 * Gives a logical root string together with a location and a website name.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasLogicalRoot
	{
		string LogicalRoot { get; set; }

		string Location { get; set; }
		string WebsiteName { get; set; }
	}
}
