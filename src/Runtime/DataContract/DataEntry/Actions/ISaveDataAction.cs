#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to save the current data of the interview.
  /// </summary>
  public interface ISaveDataAction : IBaseAction
  {
    /// <summary>
    /// Gets or sets the interview data that is to be saved.
    /// </summary>
    InterviewData InterviewData {get; set;}
    /// <summary>
    /// Format in which the saved data is to be written.
    /// </summary>
    DataFormat DataFormat {get; set;}
  }
}
