/*
 * A group identified only by a settable name.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
	public interface ICatiGroup
	{
		string Name { get; set; }
	}
}
