#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Linq;
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to load certain data from a given data source into the currenct record using a data key.
  /// </summary>
  public interface ILoadDataAction : IBaseAction
  {
    /// <summary>
    /// Gets or sets the key that identifies a record in the datasource.
    /// </summary>
    Common.DataKey.DataKey DataKey {get; set;}

    /// <summary>
    /// Format in which the loaded data is to be read.
    /// </summary>
    DataFormat DataFormat {get; set;}
  }
}
