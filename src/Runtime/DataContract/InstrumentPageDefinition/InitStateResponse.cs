/*
 * Reply carrying an InstrumentDefinitionState, whether an intro page exists, and a style name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;
  using Common.State;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class InitStateResponse
  {
    [DataMember]
    public InstrumentDefinitionState State { get; set; }

    /// <summary>
    /// Stays false when the element is absent from the serialized input.
    /// </summary>
    [DataMember]
    public bool HasIntroPage { get; set; }

    [DataMember]
    public string StyleName { get; set; }
  }
}
