/*
 * Anything with a readable and writable name, which INamedList needs for its name lookup.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IName
  {
    string Name
    {
      get;
      set;
    }
  }
}
