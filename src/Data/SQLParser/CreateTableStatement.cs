/*
 * Holds the target of a CREATE TABLE statement as a DbObject chain. Clone deep-copies that chain,
 * and Traverse walks it between the visitor's before and after calls.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	public sealed class CreateTableStatement : IStatement
	{
		private DbObject m_table;
		public DbObject Table
		{
			get
			{
				return m_table;
			}
			set
			{
				m_table = value;
			}
		}

		#region INode members

		public INode Clone() 
		{
			CreateTableStatement n = new CreateTableStatement();
			if (m_table != null)
			{
				n.Table = (DbObject) m_table.Clone();
			}
			return n;
		}

		public void Traverse(IVisitor visitor) 
		{
			if (visitor == null) 
			{
				throw new ArgumentNullException("visitor");
			}
            
			// This check runs before PerformBefore, so a visitor never sees the opening of a
			// statement that has no table.
			if (m_table == null)
			{
				throw new InvalidOperationException("CREATE TABLE must have target table.");
			}
				
			visitor.PerformBefore(this);

			m_table.Traverse(visitor);
            
			visitor.PerformAfter(this);	
		}

		#endregion
	}
}
