using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// returns the indicated element of a Set.
	/// </summary>
	internal class SetElementFunction : DataFieldFunction
	{
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.SetElement;
			}
		}

		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>
		///  value of the element of the column
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings)
		{
			// The first argument must be a data value owner holding an int[] set; otherwise the
			// cast throws.
			IDataValue valueSet = ((IDataValueOwner)arguments[0]).GetValue(settings);

			// Only an answered set is indexed; any other status falls through to a 0 element
			// carrying that status.
			if (valueSet.AnswerStatus == AnswerStatus.Response)
			{
				IExpression index = arguments[1];

				IExpressionValue indexValue = null;
				switch (index.ExpressionKind)
				{
					// The index may be a field value or a literal value; any other expression kind
					// leaves it null and gives 0.
					case ExpressionKind.NamedDataObject:
						indexValue = ExpressionContext.ToExpressionValue(((IDataValueOwner)index).GetValue(settings));
						break;

					case ExpressionKind.ExpressionValue:
						indexValue = index as IExpressionValue;
						break;
				}

				if (indexValue != null)
				{
					// The element number is 1-based.
					int index1 = Convert.ToInt(indexValue) - 1;

					int[] set = ((IDataValue<int[]>)valueSet).Value;

					// An index outside the set returns 0 with the set's status, which is still Ok
					// here.
					if (set.GetLowerBound(0) <= index1 && index1 <= set.GetUpperBound(0))
					{
						return new EnumerationExpressionValue(set[index1]);
					}
				}
			}

			return new EnumerationExpressionValue(0) { ExpressionStatus = ToExpressionStatus(valueSet.AnswerStatus) };
		}
	}
}
