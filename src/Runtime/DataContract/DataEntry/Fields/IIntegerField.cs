#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

  
  /// <summary>
  /// Represents an integer field of a questionnaire.
  /// </summary>
  public interface IIntegerField : INumberField
  {
    /// <summary>
    /// Gets or sets the associated decimal value.
    /// </summary>
    DecimalAnswerValue Answer {get; set;} // the decimal answer defines an "exact" representation (The exact value may be an integer, while the user interface wants to render a double)
  }
}
