using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Abstract base class for all *_FunctionInformation classes.
  /// These classes manage the typing information of functions.
  /// </summary>
  internal abstract class TypeFunctionInformation
  {
    /// <summary>
    /// Given an function expression, get the identifier of the function.
    /// </summary>
    public abstract FunctionIdentifier GetIdentifier(IAppliedFunctionExpression appliedFunction);

    /// <summary>
    /// Indicates whether the specifed function type maps to a known function identifier.
    /// </summary>
    /// <param name="appliedFunction">The specified function type.</param>
    /// <param name="throwException">Specifies whether an ArgumentException is thrown if the function does not map to a known function identifier.</param>
    /// <returns><b>true</b> if the specified function type maps to a known function identifier; otherwise an exception is thrown.</returns>
    public abstract bool IsMapped(IAppliedFunctionExpression appliedFunction, bool throwException);
  }
}
