#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;


  /// <summary>
  /// Represents a request from the client to the server to chain multiple requests within a single request. The request actions are processed in their collective order.
  /// </summary>
  public interface IMultiPageAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the device features that should be used to handle the layout of the fields.
    /// </summary>
    Dictionary<string, string> Features {get; set;}

    /// <summary>
    /// Gets the collection of actions that are nested in the action. They will be executed in the order of their listing.
    /// </summary>
    /// <returns>An enumeration of IAction.</returns>
    IEnumerable<IAction> GetActions();
  }
}
