using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A data object that is found by its name (its key) in a named data object collection.
  /// </summary>
  public interface INamedDataObject : IDataObject, IIdentifiableObject
  {
  }
}
