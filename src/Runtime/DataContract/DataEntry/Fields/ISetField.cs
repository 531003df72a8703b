namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a set field of a questionnaire.
  /// </summary>
  public interface ISetField : IBaseField, IHasGetCategories
  {
    /// <summary>
    /// Gets or sets the maximum number of categories that can be chosen from the set.
    /// </summary>
    int? Cardinality {get; set;}

    /// <summary>
    /// Gets or sets the associated integer list value.
    /// </summary>
    ListOfIntegersAnswerValue Answer {get; set;}
  }
}
