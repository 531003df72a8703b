using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Walks a statement tree: a node with children is opened by PerformBefore and closed by
	/// PerformAfter around its children; a leaf gets Perform only.
	/// </summary>
	public interface IVisitor
	{
		void PerformBefore(INode node);

		void PerformAfter(INode node);

		void Perform(INode node);
	}
}
