namespace PritaNor.Blaise.Meta.Runtime.Types
{
  /// <summary>
  /// A type reference to a system type.
  /// </summary>
  public interface ISystemTypeName : ITypeName
  {
  }
}
