/*
 * Tells whether a meta entity is a data model or a library.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum MetaEntityStructure
    {
        DataModel = 1,
        Library = 2
    }
}
