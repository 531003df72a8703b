namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A procedure a procedure call statement can run: a standard procedure or one the data model
  /// defines. The caller tells the kinds apart and calls their own Evaluate.
  /// </summary>
  public interface IProcedure
  {
  }
}
