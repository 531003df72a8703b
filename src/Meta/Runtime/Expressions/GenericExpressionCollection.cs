namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Generic collection for expressions.
	/// </summary>
	public abstract class GenericExpressionCollection<T,IT>: SerializableMetaEntityScopeCollection<T,IT>
		where T:Expression,IT
		where IT:IExpression
	{
		#region constructor
		/// <summary>
		/// Initializes a new collection of expressions.
		/// </summary>
		protected GenericExpressionCollection()
			: base()
		{
		}
		#endregion constructor

	}
}
