#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;


  /// <summary>
  /// Can hold a collection of enumeration categories.
  /// </summary>
  public interface IHasCategories2 : IHasGetCategories
  {
    /// <summary>
    /// Gets or sets an enumeration of categories.
    /// </summary>
    IEnumerable<EnumerationCategory2> Categories {get; set;}
  }
}
