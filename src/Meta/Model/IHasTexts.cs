/*
 * Exposes a read-only text collection for an object.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasTexts
	{
		ITextCollection Texts { get;}
	}
}
