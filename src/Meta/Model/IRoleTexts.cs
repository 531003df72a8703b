/*
 * Text collection bound to a role, identified by a settable role name.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRoleTexts : ITextCollection
  {
    string Role
    {
      get; 
      set;
    }
  }
}
