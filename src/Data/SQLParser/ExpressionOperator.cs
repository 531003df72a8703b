/*
 * Defines the fixed set of operators that expression nodes carry. Each operator is one shared
 * read-only instance holding its SQL text. Because the constructor is private, no other instance
 * can exist, so code can compare operators by reference, for example node.Operator ==
 * ExpressionOperator.Like. Value and ToString both return the stored text. Multi-word operators
 * such as "NOT LIKE" and "IS NOT NULL" are each one instance, not a NOT combined with another
 * operator.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An operator of an expression or search condition; Value is its SQL text ("=", "<>", "AND", "LIKE"...).
	/// The comparison, arithmetic and sign operators come from the operator rules, the others from the
	/// search-condition rules.
	/// </summary>
	public sealed class ExpressionOperator
	{
		public static readonly ExpressionOperator Equal = new ExpressionOperator("=");
		public static readonly ExpressionOperator NotEqual = new ExpressionOperator("<>");
		public static readonly ExpressionOperator Less = new ExpressionOperator("<");
		public static readonly ExpressionOperator LessOrEqual = new ExpressionOperator("<=");
		public static readonly ExpressionOperator Greater = new ExpressionOperator(">");
		public static readonly ExpressionOperator GreaterOrEqual = new ExpressionOperator(">=");
		public static readonly ExpressionOperator Plus = new ExpressionOperator("+");
		public static readonly ExpressionOperator Minus = new ExpressionOperator("-");
		public static readonly ExpressionOperator Concat = new ExpressionOperator("||");
		public static readonly ExpressionOperator Multiply = new ExpressionOperator("*");
		public static readonly ExpressionOperator Divide = new ExpressionOperator("/");
		public static readonly ExpressionOperator Modulo = new ExpressionOperator("%");
		public static readonly ExpressionOperator And = new ExpressionOperator("AND");
		public static readonly ExpressionOperator Or = new ExpressionOperator("OR");
		public static readonly ExpressionOperator Not = new ExpressionOperator("NOT");
		public static readonly ExpressionOperator Like = new ExpressionOperator("LIKE");
		public static readonly ExpressionOperator NotLike = new ExpressionOperator("NOT LIKE");
		public static readonly ExpressionOperator In = new ExpressionOperator("IN");
		public static readonly ExpressionOperator NotIn = new ExpressionOperator("NOT IN");
		public static readonly ExpressionOperator IsNull = new ExpressionOperator("IS NULL");
		public static readonly ExpressionOperator IsNotNull = new ExpressionOperator("IS NOT NULL");
		public static readonly ExpressionOperator Between = new ExpressionOperator("BETWEEN");
		public static readonly ExpressionOperator Exists = new ExpressionOperator("EXISTS");

		/// <summary>
		/// The SQL text is set once in the constructor and never changes, so the shared instances
		/// can be used from anywhere.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// Private, so the static fields above are the only operators; a new one means adding a
		/// field here.
		/// </summary>
		private ExpressionOperator(string value)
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

		/// <summary>
		/// Returns the SQL text, so an operator can be written straight into generated SQL.
		/// </summary>
		public override string ToString()
		{
			return m_value;
		}
	}
}
