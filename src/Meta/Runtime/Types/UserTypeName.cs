/*
 * Adds no members of its own; it is an abstract base for user-defined type names.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public abstract class UserTypeName : TypeName, IUserTypeName
  {
    protected UserTypeName() : base() { }

    protected UserTypeName(TypeStructure typeStructure) : base(typeStructure) { }
  }
}
