/*
 * List of RoleTextDefinition held by CheckDefinition2, enumerable as IRoleTextDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  public class ArrayOfRoleTextDefinition : List<RoleTextDefinition>, IArrayOfRoleTextDefinition
  {
    IEnumerator<IRoleTextDefinition> IEnumerable<IRoleTextDefinition>.GetEnumerator()
    {
      // Returns List's enumerator; the cast avoids calling back into this explicit implementation.
      return ((IEnumerable<RoleTextDefinition>)this).GetEnumerator();
    }
  }
}
