/*
 * First response version, returning check definitions and category type definitions through
 * IDefinitionsResponse, so callers can read any response version the same way.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class DefinitionsResponse : IDefinitionsResponse
   {
      [DataMember]
      public ArrayOfCheckDefinition CheckDefinitions { get; set; }

      [DataMember]
      public ArrayOfCategoryTypeDefinition CategoryDefinitions { get; set; }

      /// <summary>
      /// Returns the concrete list as its interface, or null when the response carried no checks.
      /// </summary>
      public IArrayOfCheckDefinition GetCheckDefinitions()
      {
         return CheckDefinitions;
      }

      public IArrayOfCategoryTypeDefinition GetCategoryDefinitions()
      {
         return CategoryDefinitions;
      }
   }
}
