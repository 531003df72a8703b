/*
 * Named parallel definition with role texts, a settable field name expression, its block
 * definition, index type and parallel names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IParallelDefinition : INamedMetaObject, IHasRoleTextsCollection
  {
    INameExpression FieldName
    {
      get;
      set;
    }
    IBlockDefinition BlockDefinition
    {
      get;
    }
    IIndexType IndexType
    {
      get;
    }
    IEnumerable<INameExpression> ParallelNames
    {
      get;
    }

    /// <summary>
    /// Returns the route checksum as a string.
    /// </summary>
    string GetRouteChecksum();
  }
}
