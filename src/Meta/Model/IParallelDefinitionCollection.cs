/*
 * List of parallel definitions that is a meta object, with entries created through Add or at a
 * given index through Insert.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IParallelDefinitionCollection : IList<IParallelDefinition>, IMetaObject
  {
    IParallelDefinition Add();
    IParallelDefinition Insert(
      int index
    );
  }
}
