/*
 * Named list of roles that is a meta object, with roles added or inserted by name.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRoleCollection : INamedList<IRole>, IMetaObject
  {
    /// <summary>
    /// Tells whether the given name is a valid role.
    /// </summary>
    bool IsValidRole(
      string name
    );
    IRole Add(string name);
    IRole Insert(int index, string name);
  }
}
