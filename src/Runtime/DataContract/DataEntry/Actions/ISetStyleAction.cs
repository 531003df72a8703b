#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Represents a request from the client to the server to set the layout Style.
  /// </summary>
  public interface ISetStyleAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the style that should be used.
    /// </summary>
    string StyleName {get; set;}
  }
}
