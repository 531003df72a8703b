using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The NULL literal. There is one instance, Value.
	/// </summary>
	public sealed class NullValue : INode
	{
		public static readonly NullValue Value = new NullValue();

		private NullValue()
		{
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
