/*
 * Gives read-only access to the node-id object collection held by the implementer.
 */
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
	public interface INodeIdObjectCollectionOwner
	{
		IReadOnlyNodeIdObjectCollection NodeIdObjectCollection
		{
			get;
		}
	}
}
