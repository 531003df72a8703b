/*
 * Request for the definitions of one instrument, listing the checks and categories wanted, in the
 * first contract namespace.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class DefinitionsRequest : IDefinitionsRequest
   {
      [DataMember] public string InstrumentId { get; set; }

      /// <summary>
      /// CheckNames is not part of IDefinitionsRequest because the request versions use different
      /// list types for it.
      /// </summary>
      [DataMember] public ArrayOfCheckName CheckNames { get; set; }

      [DataMember] public ArrayOfCategoryName CategoryNames { get; set; }
   }
}
