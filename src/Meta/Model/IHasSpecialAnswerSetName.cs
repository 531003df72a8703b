/*
 * Exposes a settable name of a special answer set.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasSpecialAnswerSetName
	{
		string SpecialAnswerSetName { get; set;}
	}
}
