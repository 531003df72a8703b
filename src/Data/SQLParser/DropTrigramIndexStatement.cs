/*
 * Holds the key name of a DROP TRIGRAMINDEX statement as a DbObject chain. Clone copies the chain
 * node by node, so the copy shares no DbObject with the source. A copy made while KeyName is null
 * keeps it null, and its Traverse then throws.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	public sealed class DropTrigramIndexStatement : IStatement
    {
        private DbObject m_KeyName;
        public DbObject KeyName
        {
            get
            {
                return m_KeyName;
            }
            set
            {
                m_KeyName = value;
            }
        }

        #region INode members

        public INode Clone()
        {
            DropTrigramIndexStatement n = new DropTrigramIndexStatement();
            if (m_KeyName != null)
            {
                n.KeyName = (DbObject)m_KeyName.Clone();
            }
            return n;
        }

        public void Traverse(IVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            // This check runs before any visitor call, so an incomplete statement fails without
            // leaving a visitor with a half-visited node.
            if (m_KeyName == null)
            {
                throw new InvalidOperationException("DROP TRIGRAMINDEX must have target fieldName.");
            }

            visitor.PerformBefore(this);

            // This visits every DbObject in the chain, head first, inside this statement's
            // before/after pair.
            m_KeyName.Traverse(visitor);

            visitor.PerformAfter(this);
        }

        #endregion
    }
}
