using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Attribute indicating that an Enum is not allowed in an Instruction Expression
	/// </summary>
	public class DisallowInExpressionAttribute : Attribute
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="DisallowInExpressionAttribute"/> class.
		/// </summary>
		public DisallowInExpressionAttribute()
		{
		}
	}
}
