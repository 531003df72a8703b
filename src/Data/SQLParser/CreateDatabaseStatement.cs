/*
 * Represents a CREATE DATABASE statement with no operands, so Clone returns a fresh instance and
 * Traverse only brackets the node itself.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	public sealed class CreateDatabaseStatement : IStatement
	{
		#region INode members

		public INode Clone() 
		{
			return new CreateDatabaseStatement();
		}

		public void Traverse(IVisitor visitor) 
		{
			if (visitor == null) 
			{
				throw new ArgumentNullException("visitor");
			}
				
			visitor.PerformBefore(this);
			visitor.PerformAfter(this);	
		}

		#endregion
	}
}
