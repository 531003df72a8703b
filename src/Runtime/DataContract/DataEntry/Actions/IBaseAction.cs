#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Linq;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.State;


  /// <summary>
  /// An action is from the client to the server and prescribes one single operation.
  /// </summary>
  public interface IBaseAction
  {
    /// <summary>
    /// Gets or sets the current state of the questionnaire.
    /// </summary>
    InterviewState State {get; set;}
  }
}
