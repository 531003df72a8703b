/*
 * Fixed-text element for the newer namespace, a known subtype of TextElementDefinition2.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ConstantTextDefinition2 : TextElementDefinition2, IConstantTextDefinition
  {
    [DataMember]
    public string Text { get; set; }
  }
}
