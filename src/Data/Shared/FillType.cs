/*
 * Two fill kinds, Variable (0) and Enumeration (1).
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum FillType
	{
		Variable,
		Enumeration
	}
}
