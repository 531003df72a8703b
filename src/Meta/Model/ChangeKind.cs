/*
 * Two change kinds, Direct and Indirect, numbered from zero.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ChangeKind
    {
        Direct = 0,
        Indirect = 1
    }
}
