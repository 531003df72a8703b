/*
 * Distinguishes object definitions from type definitions, numbered from one.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum DefinitionKind
    {
        Object = 1,
        Type = 2
    }
}
