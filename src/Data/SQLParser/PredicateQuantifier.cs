using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// ALL, or ANY (also written SOME), before a subquery compared with an expression.
	/// </summary>
	public sealed class PredicateQuantifier
	{
		public static readonly PredicateQuantifier All = new PredicateQuantifier("ALL");
		public static readonly PredicateQuantifier Any = new PredicateQuantifier("ANY");

		private readonly string m_value;

		private PredicateQuantifier(string value)
		{
			m_value = value;
		}

		public string Value
		{
			get
			{
				return m_value;
			}
		}

		public override string ToString()
		{
			return m_value;
		}
	}
}
