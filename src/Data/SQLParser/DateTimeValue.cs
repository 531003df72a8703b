using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A date or date-time literal (#...# or ISO 8601), visited as a leaf.
	/// </summary>
	public sealed class DateTimeValue : INode
	{
		private readonly DateTime m_value;

		public DateTimeValue(DateTime value)
		{
			m_value = value;
		}

		public DateTime Value
		{
			get
			{
				return m_value;
			}
		}

		#region INode members

		public INode Clone()
		{
			return new DateTimeValue(m_value);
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
