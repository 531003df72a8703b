/*
 * Reports which kind of name an object has.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasNameKind
	{
		NameKind Kind { get;}
	}
}
