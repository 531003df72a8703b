/*
 * List of RoleTextDefinition2 held by CheckDefinition3; it shares IArrayOfRoleTextDefinition with
 * the older list.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ArrayOfRoleTextDefinition2 : List<RoleTextDefinition2>, IArrayOfRoleTextDefinition
  {
    IEnumerator<IRoleTextDefinition> IEnumerable<IRoleTextDefinition>.GetEnumerator()
    {
      // Items enumerate as IRoleTextDefinition through covariance.
      return ((IEnumerable<RoleTextDefinition2>)this).GetEnumerator();
    }
  }
}
