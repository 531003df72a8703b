namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// Positions of the categories in the enumeration type of a field that receives a check's
  /// result: passed, hard failure, unsuppressed soft failure, suppressed soft failure.
  /// </summary>
  internal enum EditValue
  {
    FieldOk = 0,
    HardError = 1,
    SoftError = 2,
    Suppressed = 3
  }
}
