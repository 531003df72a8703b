/*
 * Wraps a double literal as a leaf node of the SQL tree. It parses numeric text with a fixed
 * format, so "1.5" reads as 1.5 whatever the thread culture.
 */
using System;
using System.Globalization;

namespace PritaNor.Blaise.Data.SQLParser
{
	public sealed class DoubleValue : INode
	{
		private readonly double m_value;

		public DoubleValue(double v)
		{
			m_value = v;
		}

		public static IFormatProvider Format
		{
			get
			{
				// A new NumberFormatInfo is built on each access, so a caller that changes the
				// returned object affects no other caller.
				NumberFormatInfo f = new NumberFormatInfo();
				f.NumberDecimalSeparator = ".";
				f.NumberGroupSeparator = "";
				f.PositiveSign = "";
				return f;
			}
		}

		public double Value
		{
			get
			{
				return m_value;
			}
		}

		#region INode members

		public INode Clone() 
		{
			return new DoubleValue(m_value);
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}
			// A leaf has no children, so a single Perform call takes the place of the before/after
			// pair.
			visitor.Perform(this);
		}

		#endregion

		public static double Parse(string n)
		{
			if (n == null)
			{
				throw new ArgumentNullException("n");
			}
            
			return Double.Parse(n, Format);
		}
	}
}
