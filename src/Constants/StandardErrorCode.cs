namespace PritaNor.Blaise.Constants
{
  /// <summary>
  /// Defines standard error codes that are used in different client protocols.
  /// </summary>
  public enum StandardErrorCode : int
  {
    /// <summary>
    /// Indicates that no error has occurred.
    /// </summary>
    Succeeded = 0,

    /// <summary>
    /// Indicates that an error has occurred.
    /// </summary>
    Failed = 1,
  }
}
