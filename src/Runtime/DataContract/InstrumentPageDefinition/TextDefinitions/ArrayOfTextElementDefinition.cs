/*
 * List of the abstract TextElementDefinition, whose items deserialize as the constant or variable
 * subtypes registered on that base class and together make up one language's text.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [KnownType(typeof(ArrayOfConstantTextDefinition))]
   [KnownType(typeof(ArrayOfVariableTextDefinition))]
   public class ArrayOfTextElementDefinition : List<TextElementDefinition>, IArrayOfTextElementDefinition
   {
      IEnumerator<ITextElementDefinition> IEnumerable<ITextElementDefinition>.GetEnumerator()
      {
         // Casting picks List's enumerator, which avoids recursion into this method.
         return ((IEnumerable<TextElementDefinition>)this).GetEnumerator();
      }
   }
}
