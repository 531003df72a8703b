/*
 * Six form states; New (0) is the default value.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum FormStatus
	{
		New,
		Old,
		Changed,
		GetKey,
		RouteNotCompleted,
		Completed
	}
}
