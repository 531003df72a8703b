#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents an enumeration field of a questionnaire.
  /// </summary>
  public interface IEnumerationField : IBaseField, IHasGetCategories
  {
    /// <summary>
    /// Gets or sets the associated integer value; this can be a value not represented by any of the categories (e.g. user certain answers).
    /// </summary>
    IntegerAnswerValue Answer {get; set;}
  }
}
