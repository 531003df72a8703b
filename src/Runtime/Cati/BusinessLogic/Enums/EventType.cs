/*
 * Kind of a logged event: information, action start, action end or error.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum EventType
	{
		Information,

		ActionStart,

		ActionEnd,

		Error
	}
}
