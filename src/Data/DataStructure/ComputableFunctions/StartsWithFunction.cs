using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Function for determining whether the string starts with another string.
	/// </summary>
	internal class StartsWithFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// Expression containing boolean value indicating whether string starts with a second string.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			bool result = false;
			string fieldValue1 = Convert.ToString(arguments[0]);
			string fieldValue2 = Convert.ToString(arguments[1]);

            // The null checks guard StartsWith, which throws on a null argument.
            if (fieldValue1 != null && fieldValue2 != null)
                result = fieldValue1.StartsWith(fieldValue2, StringComparison.OrdinalIgnoreCase);
            
            return new BoolExpressionValue(result);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.StartsWith;
			}
		}
	}
}
