namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// The reserved names a command text may select besides the data fields, as written in the
  /// SQL (with their brackets): "select [FORMID], [DATASTREAM] from ...".
  /// </summary>
  internal static class AdditionalCommandText
  {
    internal const string FormID = "[FORMID]";
    internal const string ValidationStatus = "[VALIDATIONSTATUS]";
    internal const string KeyValue = "[KEYVALUE]";
    internal const string DataStream = "[DATASTREAM]";
    internal const string Count = "[COUNT]";
    internal const string SearchArgument = "[SEARCHARGUMENT]";
    internal const string BlaiseDataset = "[BLAISE_DATASET]";
    internal const string BlaiseMetaDataStreamStructure = "[STREAM_STRUCTURE]";
  }
}
