/*
 * Role texts collection that belongs to one mode, identified by name.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IModeRoleTexts : IRoleTextsCollection
  {
    string Mode
    {
      get;
    }
  }
}
