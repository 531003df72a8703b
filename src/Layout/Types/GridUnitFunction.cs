/*
 * Implements an expression function that builds a GridUnit from either (int, GridUnitType) or
 * (GridUnitType) alone. The one-argument form uses a value of 1, so a Star unit made this way
 * prints as "*".
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
	public class GridUnitFunction : FunctionBase
	{
		internal static readonly Type[] _argumentTypes = new Type[] { typeof(int), typeof(GridUnitType)};

		public GridUnitFunction()
			: base(typeof(GridUnit), _argumentTypes)
		{
			// The base constructor registers the two-argument signature; this adds the
			// one-argument signature.
			Add(typeof(GridUnit), new Type[] { typeof(GridUnitType) });
		}

		public override bool TryEval(IList<object> arguments, out object result, out string message)
		{
			// Arguments are matched by count and runtime type. A boxed long or double in the first
			// slot does not count as int, so the call falls through to "Invalid arguments".
			if (arguments.Count == 2 && arguments[0] is int && arguments[1] is GridUnitType)
			{
				message = null;
				result = new GridUnit((int)arguments[0], (GridUnitType)arguments[1]);
				return true;
			}
			else if (arguments.Count == 1 && arguments[0] is GridUnitType)
			{
				message = null;
				result = new GridUnit(1, (GridUnitType)arguments[0]);
				return true;
			}
			message = "Invalid arguments";
			result = null;
			return false;
		}
	}

}
