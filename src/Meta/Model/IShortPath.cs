/*
 * Short path, whose kind is either Atomic or Loop.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IShortPath
  {
    ShortPathKind Kind
    {
      get;
    }
  }
}
