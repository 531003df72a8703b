using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The kind of join that links a table to the one before it in a FROM clause.
	/// </summary>
	public sealed class Join
	{
		public static readonly Join Inner = new Join("INNER");
		public static readonly Join Left = new Join("LEFT");
		public static readonly Join Right = new Join("RIGHT");
		public static readonly Join Full = new Join("FULL");
		public static readonly Join Cross = new Join("CROSS");

		private readonly string m_value;

		private Join(string value)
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
