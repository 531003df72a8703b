using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// String literal node. It is built from the literal as written ('it''s' or N'...'); Value is
	/// the text without the quotes, with doubled quotes made single. QuoteType is 'n' for a
	/// Unicode literal.
	/// </summary>
	public sealed class StringValue : INode
	{
		private string m_value;

		private char m_quoteType = '\'';

		public StringValue(string literal)
		{
			if (literal == null)
			{
				throw new ArgumentNullException("literal");
			}
			if (literal.Length > 0 && (literal[0] == 'N' || literal[0] == 'n'))
			{
				literal = literal.Substring(1);
			}
			if (literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'')
			{
				literal = literal.Substring(1, literal.Length - 2).Replace("''", "'");
			}
			m_value = literal;
		}

		public string Value
		{
			get
			{
				return m_value;
			}
		}

		public char QuoteType
		{
			get
			{
				return m_quoteType;
			}
			set
			{
				m_quoteType = value;
			}
		}

		/// <summary>The value as a literal again: quoted, inner quotes doubled, N before a Unicode one.</summary>
		public string QuotedValue
		{
			get
			{
				return (m_quoteType == 'n' ? "N'" : "'") + m_value.Replace("'", "''") + "'";
			}
		}

		/// <summary>Adjacent literals ('a' 'b') make one value.</summary>
		public void Append(StringValue next)
		{
			if (next == null)
			{
				throw new ArgumentNullException("next");
			}
			m_value += next.Value;
		}

		public override string ToString()
		{
			return m_value;
		}

		#region INode members

		public INode Clone()
		{
			StringValue n = new StringValue("'" + m_value.Replace("'", "''") + "'");
			n.QuoteType = m_quoteType;
			return n;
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
