/*
 * Carries a page and a datamodel as raw byte arrays; this contract does not interpret their
 * contents.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class StreamedInterviewPage
   {
      [DataMember] public byte[] Page { get; set; }
      [DataMember] public byte[] Datamodel { get; set; }
   }
}
