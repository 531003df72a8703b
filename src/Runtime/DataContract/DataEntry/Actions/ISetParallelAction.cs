#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Represents a request from the client to the server to set the Parallel currently in use.
  /// </summary>
  public interface ISetParallelAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the Parallel that should be used.
    /// </summary>
    string ParallelName {get; set;}
  }
}
