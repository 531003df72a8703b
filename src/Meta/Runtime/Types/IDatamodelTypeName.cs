namespace PritaNor.Blaise.Meta.Runtime.Types
{
  /// <summary>
  /// A type reference to a user type defined in this datamodel.
  /// </summary>
  public interface IDatamodelTypeName : IUserTypeName
  {
  }
}
