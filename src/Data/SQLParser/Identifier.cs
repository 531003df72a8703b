using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A name as written, quotes included ("[Name]" stays "[Name]"); Canonicalize gives the form
	/// used to compare names.
	/// </summary>
	public sealed class Identifier : INode
	{
		private readonly string m_id;

		public Identifier(string id)
		{
			if (id == null)
			{
				throw new ArgumentNullException("id");
			}
			m_id = id;
		}

		public string ID
		{
			get
			{
				return m_id;
			}
		}

		/// <summary>
		/// Drops the square brackets or double quotes around a name and upper-cases it, so
		/// "[name]", "NAME" and "name" compare equal.
		/// </summary>
		public static string Canonicalize(string id)
		{
			if (id == null)
			{
				throw new ArgumentNullException("id");
			}
			if (id.Length >= 2 && ((id[0] == '[' && id[id.Length - 1] == ']') || (id[0] == '"' && id[id.Length - 1] == '"')))
			{
				id = id.Substring(1, id.Length - 2);
			}
			return id.ToUpperInvariant();
		}

		public override string ToString()
		{
			return m_id;
		}

		#region INode members

		public INode Clone()
		{
			return new Identifier(m_id);
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}
			visitor.Perform(this);
		}

		#endregion
	}
}
