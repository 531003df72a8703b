/*
 * Whether field property data is Temporary (zero) or Persistent (one).
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum FieldPropertyDataKind
    {
        Temporary = 0,
        Persistent = 1
    }
}
