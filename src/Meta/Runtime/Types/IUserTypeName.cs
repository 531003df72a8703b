namespace PritaNor.Blaise.Meta.Runtime.Types
{
  /// <summary>
  /// A type reference to a type defined by users, as opposed to a system type.
  /// </summary>
  public interface IUserTypeName : ITypeName
  {
  }
}
