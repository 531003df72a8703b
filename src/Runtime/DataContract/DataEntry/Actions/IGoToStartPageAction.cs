#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to go to the start page of the model.
  /// </summary>
  public interface IGoToStartPageAction : IBaseAction
  {
    /// <summary>
    /// Gets or sets the values of the Primary key, possibly under a Group (if the key is structured then the expected format is key1;key2)
    /// </summary>
    IEnumerable<string> KeyValues { get; set;}

    /// <summary>
    /// Field values to place into the new record when the start page opens.
    /// </summary>
    IEnumerable<UntypedFieldData> StartFields { get; set; }

    /// <summary>
    /// Decides how StartFields are applied to the record.
    /// </summary>
    FieldsAssignMode AssignMode { get; set;}

    /// <summary>
    /// Gets or sets the name of the LayoutSet within the LayoutSetGroup that should be used.
    /// </summary>
    string DesiredLayoutSetName {get; set;}

    /// <summary>
    /// Gets or sets the device features that should be used to handle the layout of the fields.
    /// </summary>
    Dictionary<string, string> Features {get; set;}

    /// <summary>
    /// Gets or sets the name of the Parallel that should be starting.
    /// </summary>
    string StartParallelName {get; set;}

    /// <summary>
    /// Gets or sets the UI language that should be used.
    /// </summary>
    string CultureID {get; set;}
  }
}
