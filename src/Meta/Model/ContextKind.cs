/*
 * Context scope with two values, Datamodel as zero and All.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ContextKind
    {
        Datamodel = 0,
        All = 1
    }
}
