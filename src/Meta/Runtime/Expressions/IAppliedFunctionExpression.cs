namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

    /// <summary>
    /// Represents a function with a collection of expressions as arguments.
    /// </summary>
    public interface IAppliedFunctionExpression : IExpression
    {
		/// <summary>
		/// <i>Temporary method to allow alien commands to remain working.</i>
		/// Returns the name of the function that was applied.
		/// </summary>
		FunctionIdentifier ID { get;}

		/// <summary>
		/// <i>Temporary method to allow alien commands to remain working.</i>
		/// Returns the name of the function that was applied.
		/// </summary>
        IFunctionName FunctionName { get;}

		/// <summary>
		/// Returns true if this function refers to a standard language function.  
		/// </summary>
        bool HasSystemFunction {get;}

		/// <summary>
		/// Returns the collection of expression arguments.
		/// </summary>
		IExpressionCollection Arguments { get;}
    }
}
