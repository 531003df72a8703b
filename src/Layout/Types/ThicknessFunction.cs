/*
 * Expression function that builds a Thickness from integer arguments: one value gives a uniform
 * thickness and four values give one per side, while any other count, or arguments GetIntArgs
 * rejects, fails with a message and a null result.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types {
	public class ThicknessFunction
		: FunctionBase {
		public ThicknessFunction()
			: base(typeof(Thickness), typeof(int))
		{
			Add(typeof(Thickness), CornerRadiusFunction._argumentTypes);
		}

		public override bool TryEval(IList<object> arguments, out object result, out string message)
		{
			message = null;
			List<int> values;
			if (GetIntArgs(arguments, out values)) {
				if (values.Count == 1) {
					result = new Thickness(values[0]);
					return true;
				}
				else if (values.Count == 4) {
					result = new Thickness(values[0], values[1], values[2], values[3]);
					return true;
				}
			}
			message = "Invalid arguments";
			result = null;
			return false;
		}
	}
}
