/*
 * Three route-back choices: to the interviewer, to the group, or leave unchanged.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums
{
	public enum RouteBack
	{
		RouteBackToInterviewer,

		RouteBackToGroup,

		DoNotChangeRouteBack
	}
}
