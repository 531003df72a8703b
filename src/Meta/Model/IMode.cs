/*
 * A named mode in the meta model, with its own role texts.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IMode : INamedMetaObject
  {
    IRoleTextsCollection RoleTextsCollection
    {
      get; 
    }
  }
}
