/*
 * Named meta object for a role, with a settable description.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRole : INamedMetaObject
  {
    string Description
    {
      get; 
      set;
    }
  }
}
