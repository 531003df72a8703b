/*
 * Category that adds a string FullCode and a nested item collection, so items can hold further
 * items.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseClassificationItem : IBaseCategory
	{
		string FullCode { get;}
		IClassificationItemCollection Items { get;}
	}
}
