using System;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Exception that should not be thrown in normal operation.
  /// </summary>
  public class MultiModeException : NotImplementedException
  {
    /// <summary>
    /// {1} is the class name, and the message sends the caller to the class of that name with the
    /// suffix "View".
    /// </summary>
    internal MultiModeException(string propertyName, string className)
      : base(string.Format("{0} should not be used for multimode {1}.\nAccess the property using a mode-specific view (an instance of {1}View)", propertyName, className))
    {
    }
  }
}
