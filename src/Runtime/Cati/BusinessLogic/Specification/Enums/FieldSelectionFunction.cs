/*
 * Role a selected field plays, such as telephone, quota or case dates; None is zero.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums
{
	public enum FieldSelectionFunction
	{
		None = 0,

		Telephone = 1,

		ToWhom = 2,

		TimeZone = 3,

		Quota = 4,

		TimeSlice = 5,

		CaseStartDate = 6,

		CaseEndDate = 7,

		SubPriority = 8
	}
}
