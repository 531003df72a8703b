/*
 * A base type name that also carries a plain Name string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ITypeName : IBaseTypeName
  {
    string Name { get; }
  }
}
