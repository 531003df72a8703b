#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Base for actions whose reply is a page; InterviewData carries the answers for it.
  /// </summary>
  public interface IPageResponseAction : IBaseAction
  {
    /// <summary>
    /// Gets or sets the data for which the pages are to be shown.
    /// </summary>
    InterviewData InterviewData {get; set;}
  }
}
