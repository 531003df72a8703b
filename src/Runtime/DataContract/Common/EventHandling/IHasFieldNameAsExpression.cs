using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
	/// <summary>
	/// Represents the interface to working with field name in the form of an expression.
	/// </summary>
	public interface IHasFieldNameAsExpression
	{
		/// <summary>
		/// Gets or sets the field name as an expression.
		/// </summary>
		Expression201606 FieldNameAsExpression { get; set; }
	}
}
