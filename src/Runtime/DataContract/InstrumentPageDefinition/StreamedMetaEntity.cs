/*
 * Carries a file name together with meta content as raw bytes, in the newer contract namespace.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class StreamedMetaEntity
  {
    [DataMember]
    public byte[] MetaXml { get; set; }

    [DataMember]
    public string FileName { get; set; }
  }
}
