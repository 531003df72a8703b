/*
 * Classification level that also carries a text collection.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IClassificationLevel : IBaseClassificationLevel
	{
		ITextCollection Texts { get;}
	}
}
