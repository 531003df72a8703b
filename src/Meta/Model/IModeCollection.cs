/*
 * Named list of modes that is itself a meta object, with modes created by name.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IModeCollection : INamedList<IMode>, IMetaObject
  {
    IMode Add(string name);
    IMode Insert(int index, string name);
  }
}
