using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// DEFAULT as an inserted column value. There is one instance, Value.
	/// </summary>
	public sealed class DefaultValue : INode
	{
		public static readonly DefaultValue Value = new DefaultValue();

		private DefaultValue()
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
