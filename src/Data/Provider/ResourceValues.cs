using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// The fixed texts the data set table adapters write or compare: the status names a field
  /// property answer has when it holds nothing to store (as DataRecordHelper.GetStatus gives
  /// them), and the marker a revision cell holds when the database assigns the form id.
  /// </summary>
  internal static class ResourceValues
  {
    internal const string CDM_PROPERTY_VALUE_EMPTY = nameof(AnswerStatus.Empty);
    internal const string CDM_PROPERTY_VALUE_RESPONSE = nameof(AnswerStatus.Response);
    internal const string CDM_USE_DBFORMID = "[USE_DBFORMID]";
  }
}
