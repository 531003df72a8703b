#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to set the Layoutset currently in use.
  /// </summary>
  public interface ISetLayoutSetAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the layout set that should be used.
    /// </summary>
    string LayoutSetName {get; set;}

    /// <summary>
    /// Gets or sets the name of the layout set group in which the layout set resides.
    /// </summary>
    string LayoutSetGroupName {get; set;}

    /// <summary>
    /// Gets or sets the device features that should be used to handle the layout of the fields.
    /// </summary>
    Dictionary<string, string> Features  {get; set;}
  }
}
