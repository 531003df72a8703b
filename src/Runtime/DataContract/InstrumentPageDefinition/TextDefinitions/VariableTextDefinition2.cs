/*
 * Newer variable text element that adds a decimal count and a rich-text flag to the name and data
 * type.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Runtime.Serialization;
  using Common.BasicFieldDefinition;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class VariableTextDefinition2 : TextElementDefinition2, IVariableTextDefinition
  {
    [DataMember]
    public string VariableName { get; set; }

    [DataMember]
    public FieldDefinitionType DataType { get; set; }

    /// <summary>
    /// Both new members default to 0 and false when they are absent from the serialized input.
    /// </summary>
    [DataMember]
    public int NumberOfDecimals { get; set; }

    [DataMember]
    public bool IsRichText { get; set; }
  }
}
