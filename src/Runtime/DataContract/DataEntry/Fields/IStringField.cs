#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a string field of a questionnaire.
  /// </summary>
  public interface IStringField : IBaseField
  {
    /// <summary>
    /// Gets or sets the maximum number of characters to be used for the display of the string value.
    /// </summary>
    int? MaxLength {get; set;}

    /// <summary>
    /// Gets or sets the associated string value.
    /// </summary>
    StringAnswerValue Answer {get; set;}
  }
}
