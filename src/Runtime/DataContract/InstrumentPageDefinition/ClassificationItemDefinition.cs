/*
 * Classification node with a string code, a name and language texts, holding child nodes in Items
 * so that a whole tree serializes in one contract.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Runtime.Serialization;
   using TextDefinitions;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ClassificationItemDefinition
   {
      [DataMember] public string Code { get; set; }

      [DataMember] public ArrayOfLanguageTextDefinition Texts { get; set; }

      [DataMember] public string Name { get; set; }

      /// <summary>
      /// A missing Items element deserializes to null, so code that recurses through the tree must
      /// test for it.
      /// </summary>
      [DataMember]
      public ArrayOfClassificationItemDefinition Items { get; set; }
   }
}
