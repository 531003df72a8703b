#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to set the LayoutSetGroup currently in use.
  /// </summary>
  public interface ISetLayoutSetGroupAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the layout set group that should be used.
    /// </summary>
    string LayoutSetGroupName {get; set;}

    /// <summary>
    /// Gets or sets the device features that should be used to handle the layout of the fields.
    /// </summary>
    Dictionary<string, string> Features  {get; set;}
  }
}
