/*
 * Contract for objects that expose an INodeId, which collections key on.
 */
namespace PritaNor.Blaise.Meta.Identification
{
	public interface INodeIdObject
	{
		INodeId NodeId { get; }
	}
}
