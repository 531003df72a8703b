#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
  using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
  using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;


  /// <summary>
  /// Represents a field of a questionnaire.
  /// </summary>
  public interface IBaseField
  {
    /// <summary>
    /// Gets the basic definition of the Blaise field.
    /// </summary>
    BasicFieldDefinition BasicFieldDefinition {get;}

    /// <summary>
    /// Gets a base answer value object.
    /// </summary>
    /// <returns>A base answer value object.</returns>
    BaseAnswerValue GetBaseAnswer();

    /// <summary>
    /// Gets the type of the definition of the field.
    /// </summary>
    FieldDefinitionType FieldType {get;}

    /// <summary>
    /// Gets or sets the name of the field.
    /// </summary>
    string Name {get; set;}

    /// <summary>
    /// Gets or sets the special answers that are allowed for the field.
    /// </summary>
    IEnumerable<string> AllowedSpecialAnswers {get; set;}

    /// <summary>
    /// Gets or sets the texts that are associated with the field and are of different role.
    /// </summary>
    IEnumerable<RoleText> Texts {get; set;}

    /// <summary>
    /// Gets or sets the edit mode.
    /// </summary>
    EditMode EditMode {get; set;}  // the edit mode determines what happens to the active interview with respect to editing answers after they have been changed.

    /// <summary>
    /// Gets a look-up information object.
    /// </summary>
    /// <returns>A look-up information object.</returns>
    ILookupInformation GetLookupInformation();

    /// <summary>
    /// Gets or sets the enumeration of field claims that apply to the field.
    /// </summary>
    IEnumerable<FieldPropertyData> FieldPropertyValues {get; set;}  // claims are properties of a field that may help the specific instrument to render things in a certain way

    /// <summary>
    /// A critical field's errors cannot be suppressed, unlike those of an ordinary field.
    /// </summary>
    bool IsCritical {get;set;} // If true then any error in the field cannot be overruled during data-entry
    
    /// <summary>
    /// Without this flag an empty answer passes validation.
    /// </summary>
    bool IsRequired { get; set; } // If true then edit error should occur if field is empty, an empty field could otherwise be considered valid
  }
}
