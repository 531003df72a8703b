/*
 * Base class giving each object its own NodeId at construction, exposed as INodeId.
 */
namespace PritaNor.Blaise.Meta.Identification
{
	public abstract class NodeIdObject : INodeIdObject
	{
		internal NodeId _nodeId;

		public INodeId NodeId
		{
			get
			{
				return _nodeId;
			}
		}

		protected internal NodeIdObject()
		{
			_nodeId = new NodeId();
		}
	}
}
