/*
 * Builds a new set from the first argument with the enumeration value in the second appended at
 * the end, unless the set already holds it. The input array is left as it is and element order is
 * kept. For example, {1,3} plus 2 gives {1,3,2}, and {1,3} plus 3 gives a plain copy of {1,3}.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Adds an element to the set.
	/// </summary>
	internal class PlusSetValueFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			int[] set = Convert.ToSet(arguments[0]);

			int value = Convert.ToEnumeration(arguments[1]);

			bool add = !set.Contains(value);

			int count = add ? set.Length + 1 : set.Length;

			int[] s = new int[count];
			set.CopyTo(s, 0);

			if (add)
			{
				s[count - 1] = value;
			}

			return new SetExpressionValue(s);
		}
		/// <summary>
		/// Gets the function ID.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PlusSet;
			}
		}
	}
}
