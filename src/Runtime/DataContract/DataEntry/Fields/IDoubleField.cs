#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

  
  /// <summary>
  /// Represents a double field of a questionnaire.
  /// </summary>
  public interface IDoubleField : INumberField
  {
    /// <summary>
    /// Gets or sets the precision, that is the number of decimal places to be displayed on the client.
    /// </summary>
    int? Decimals {get; set;}

    /// <summary>
    /// Gets or sets the associated decimal value.
    /// </summary>
    DecimalAnswerValue Answer {get; set;}  // the decimal answer defines an "exact" representation with arbitrary precision (as opposed to the possibly rounded decimals above).
  }
}
