#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Linq;
  using System.Runtime.Serialization;


  /// <summary>
  /// Represents a request from the client to the server to delete certain data with a given data key in the currenct record.
  /// </summary>
  public interface IDeleteDataAction : IBaseAction
  {
    /// <summary>
    /// Gets or sets the key that indicates which data should be deleted.
    /// </summary>
    Common.DataKey.DataKey DataKey {get; set;}
  }
}
