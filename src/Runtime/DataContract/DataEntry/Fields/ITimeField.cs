#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a time field of a questionnaire.
  /// </summary>
  public interface ITimeField : IBaseField
  {
    /// <summary>
    /// Gets or sets the associated time value
    /// </summary>
    TimeAnswerValue Answer {get; set;}
  }
}
