/*
 * Named special answer carrying role texts, plus the mode role texts it gets through
 * IHasModeRoleTextsCollection.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISpecialAnswer : INamedMetaObject, IHasModeRoleTextsCollection
  {
    IRoleTextsCollection RoleTextsCollection
    {
      get;
    }
  }
}
