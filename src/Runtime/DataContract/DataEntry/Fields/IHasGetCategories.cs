#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  /// <summary>
  /// Gets a collection of enumeration categories.
  /// </summary>
  public interface IHasGetCategories
  {
    /// <summary>
    /// Gets an enumerations of categories.
    /// </summary>
    /// <returns>An enumeration of categories.</returns>
    IEnumerable<IEnumerationCategory> GetCategories();
  }
}
