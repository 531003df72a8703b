/*
 * Offers six shared instances, one per date-time field, built through a private constructor so no
 * other units can be created. The keyword text given at creation is returned by both Value and
 * ToString. Clone returns the same instance and Traverse visits it as a leaf, so a unit stays the
 * same object across copied trees.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A date or time field named in EXTRACT and in interval literals.
	/// </summary>
	public sealed class DateTimeUnit : INode
	{
		public static readonly DateTimeUnit Year = new DateTimeUnit("YEAR");
		public static readonly DateTimeUnit Month = new DateTimeUnit("MONTH");
		public static readonly DateTimeUnit Day = new DateTimeUnit("DAY");
		public static readonly DateTimeUnit Hour = new DateTimeUnit("HOUR");
		public static readonly DateTimeUnit Minute = new DateTimeUnit("MINUTE");
		public static readonly DateTimeUnit Second = new DateTimeUnit("SECOND");

		private readonly string m_value;

		private DateTimeUnit(string value)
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

		#region INode members

		public INode Clone()
		{
			return this;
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
