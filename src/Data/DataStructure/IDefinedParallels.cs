namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A parallel block the data model defines.
  /// </summary>
  public interface IDefinedBlockParallel : IDefinedParallel, IBlockParallel
  {
  }

  /// <summary>
  /// A parallel the data model defines over an array of blocks: one block parallel per element.
  /// </summary>
  public interface IDefinedArrayParallel : IDefinedParallel, IArrayParallel
  {
  }
}
