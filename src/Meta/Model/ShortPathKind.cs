/*
 * Kind of a short path: Atomic is 0 and Loop is 1.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ShortPathKind
    {
        Atomic = 0,
        Loop = 1
    }
}
