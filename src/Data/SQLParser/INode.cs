using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A node of the parsed statement tree. Clone copies the node and everything below it;
	/// Traverse walks it with a visitor.
	/// </summary>
	public interface INode
	{
		INode Clone();

		void Traverse(IVisitor visitor);
	}
}
