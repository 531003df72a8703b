namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// The reserved names the stream accessor answers, the same texts as AdditionalCommandText.
  /// </summary>
  internal static class DalConstants
  {
    internal const string ReservedNameFormID = AdditionalCommandText.FormID;
    internal const string ReservedNameValidationStatus = AdditionalCommandText.ValidationStatus;
    internal const string ReservedNameKeyValue = AdditionalCommandText.KeyValue;
    internal const string ReservedNameDataStream = AdditionalCommandText.DataStream;
    internal const string ReservedNameAggregatorCount = AdditionalCommandText.Count;
    internal const string ReservedNameStreamStructure = AdditionalCommandText.BlaiseMetaDataStreamStructure;
  }
}
