using System;

using PritaNor.Blaise.Data.SQLParser;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A dotted object name stored as a singly linked chain of identifiers, for example "db.table"
	/// as db followed by table.
	/// </summary>
	public sealed class DbObject : INode, IComparable
	{
		private readonly Identifier m_identifier;

		private DbObject m_next;

		public DbObject(Identifier identifier)
		{
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}

			m_identifier = identifier;
		}

		public Identifier Identifier
		{
			get
			{
				return m_identifier;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public DbObject Next
		{
			get
			{
				return m_next;
			}
		}

		#region INode members

		/// <summary>
		/// Cloning copies every identifier and every later link, so the copy shares no nodes with
		/// the original.
		/// </summary>
		public INode Clone()
		{
			DbObject n = new DbObject((Identifier) m_identifier.Clone());
			if (m_next != null)
			{
				n.Add((DbObject) m_next.Clone());
			}
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// Each link closes its own visit before the next link is visited, so the parts of a
			// dotted name are walked as siblings in order, not nested.
			visitor.PerformBefore(this);
			m_identifier.Traverse(visitor);
			visitor.PerformAfter(this);

			if (m_next != null)
			{
				m_next.Traverse(visitor);
			}
		}

		#endregion

		/// <summary>
		/// Appends at the end of the chain by recursing, so the cost grows with chain length; a
		/// null tail is rejected.
		/// </summary>
		public void Add(DbObject tail)
		{
			if (tail == null)
			{
				throw new ArgumentNullException("tail");
			}

			if (m_next == null)
			{
				m_next = tail;
			}
			else
			{
				m_next.Add(tail);
			}
		}

		/// <summary>See if two DbObject are equal.</summary>
		public override bool Equals(object obj)
		{
			DbObject that = obj as DbObject;
			if (that == null)
			{
				return false;
			}

			// check that the base fields are the same
			if (!Identifier.Canonicalize(this.Identifier.ID).Equals(Identifier.Canonicalize(that.Identifier.ID)))
			{
				return false;
			}

			// check the chain of objects
			// Note that we're iterating both this and that together
			if (m_next != null)
			{
				// If we have more fields but they don't also, we're not equal
				if (that.Next == null)
				{
					return false;
				}

				// Check for a matching chain
				if (!m_next.Equals(that.Next))
				{
					return false;
				}
			}
			else
			{
				// If one ends while the other cotuniues we're not equal
				if (that.HasNext)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Get the hash code for the DbObject.</summary>
		public override int GetHashCode()
		{
			// Hashes use the same canonical form as Equals, so equal names hash alike. XOR with
			// the rest of the chain keeps this true for longer names.
			string key = Identifier.Canonicalize(m_identifier.ID);
			int hashCode = key.GetHashCode();
			// extend hash with anything added
			if (m_next != null)
			{
				hashCode ^= m_next.GetHashCode();
			}
			return hashCode;
		}

		#region IComparable Members

		/// <summary>
		/// Orders by canonical identifier, link by link. When one chain is a prefix of the other,
		/// the shorter chain sorts first, so "a" comes before "a.b".
		/// </summary>
		public int CompareTo(object obj)
		{
			DbObject that = obj as DbObject;
			if (that == null)
			{
				throw new ArgumentException("Object is not a DbObject.", "obj");
			}

			int result;

			// check the first object in the chain
			result = Identifier.Canonicalize(this.Identifier.ID).CompareTo(Identifier.Canonicalize(that.Identifier.ID));
			if (result != 0)
				return result;

			// check the rest of the object chain
			// Note that we're iterating both this and that together
			if (m_next != null)
			{
				// if the right hand side does not have a next then we're more
				if (that.Next == null)
				{
					return 1;
				}

				// check the next level of objects
				result = m_next.CompareTo(that.Next);
				if (result != 0)
				{
					return result;
				}
			}
			else
			{
				// If the right is not done, then we're less
				// otherwise both done so we're equal
				return that.HasNext ? -1 : 0;
			}
			return 0;
		}

		#endregion
	}
}
