#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to select a record using key data fields.
  /// </summary>
  public interface ISelectRecordAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the field that is the target of the action.
    /// </summary>
    string FieldName {get; set;}

    /// <summary>
    /// Gets or sets the data fields that form the selector for an external record.
    /// </summary>
    IEnumerable<FieldData> Fields {get; set;}
  }
}
