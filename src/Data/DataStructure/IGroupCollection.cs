using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// The groups of a block or record.
  /// </summary>
  public interface IGroupCollection : IEnumerable<IGroup>
  {
  }
}
