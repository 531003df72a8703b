/*
 * Declares a public class with no members.
 */
namespace PritaNor.Blaise.Data.DAL
{
	public class Templates
	{
	}
}
