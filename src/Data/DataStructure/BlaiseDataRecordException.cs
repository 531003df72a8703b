namespace PritaNor.Blaise.Data.DataStructure
{
  using System;

  /// <summary>
  /// Exceptions specific to the execution of the BlaiseDataRecord eventmodel
  /// </summary>
  public class BlaiseDataRecordException : ArgumentException
  {
    internal BlaiseDataRecordException () : base ()
    {}

    /// <summary>
    /// Derives from ArgumentException, so callers catching ArgumentException also catch these
    /// record errors.
    /// </summary>
    internal BlaiseDataRecordException(string message) : base(message)
    {}
    internal BlaiseDataRecordException(string message, Exception innerException) : base(message, innerException)
    {}
  }
}
