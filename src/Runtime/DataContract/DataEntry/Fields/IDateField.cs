#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a date field of a questionnaire.
  /// </summary>
  public interface IDateField : IBaseField
  {
    /// <summary>
    /// Gets or sets the associated date value.
    /// </summary>
    DateAnswerValue Answer {get; set;}
  }
}
