#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a classification field of a questionnaire.
  /// </summary>
  public interface IClassificationField : IBaseField
  {
    /// <summary>
    /// Gets or sets the name of the Meta definition of the classification.
    /// </summary>
    string MetaDefinitionName {get; set;}  // referring to the internal Meta definition

    /// <summary>
    /// Gets or sets the classification library as an external file name.
    /// </summary>
    string LibraryFileName {get; set;}  // referring to the externally supplied (.bcl) definition

    /// <summary>
    /// Gets or sets the classification depth.
    /// </summary>
    ClassificationDepth RequiredDepth {get; set;}

    /// <summary>
    /// Gets or sets the key of the classification.
    /// </summary>
    StringAnswerValue Answer {get; set;}
  }
}
