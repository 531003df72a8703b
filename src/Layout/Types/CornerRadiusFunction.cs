/*
 * Expression function that builds a CornerRadius from one int, applied to all corners, or four
 * ints in the order top-left, top-right, bottom-right, bottom-left.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// Function to create CornerRadius instances
  /// </summary>
  public class CornerRadiusFunction : FunctionBase
  {
    /// <summary>
    /// Second signature with four ints, registered alongside the one-int form given to the base
    /// constructor.
    /// </summary>
    internal static readonly Type[] _argumentTypes = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int)}; 
    public CornerRadiusFunction()
      : base(typeof(CornerRadius), typeof(int))
    {
      Add(typeof(CornerRadius), _argumentTypes);
    }
    public override bool TryEval(IList<object> arguments, out object result, out string message)
    {
      message = null;
      List<int> intVals = null;
      // Any other argument count falls through to failure; for example, (3, 3) returns false with
      // "Invalid arguments".
      if (GetIntArgs(arguments, out intVals))
      {
        if (intVals.Count == 1)
        {
          result = new CornerRadius(intVals[0]);
          return true;
        }
        if (intVals.Count == 4)
        {
          result = new CornerRadius(intVals[0], intVals[1], intVals[2], intVals[3]);
          return true;
        }
      }
      message = "Invalid arguments";
      result = null;
      return false;
    }
  }
}
