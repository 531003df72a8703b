/*
 * Category with texts, a nested item collection and a string FullCode.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IClassificationItem : ICategory, IHasTexts
	{
		IClassificationItemCollection Items { get;}
		string FullCode { get;}
	}
}
