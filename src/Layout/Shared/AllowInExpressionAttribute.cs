using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Attribute indicating that an Enum is allowed in an Instruction Expression
	/// </summary>
	public class AllowInExpressionAttribute : Attribute
	{
	

		/// <summary>
		/// Initializes a new instance of the <see cref="AllowInExpressionAttribute"/> class.
		/// </summary>
		public AllowInExpressionAttribute()
		{
		}
	}
}
