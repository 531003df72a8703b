/*
 * Declares an empty internal class with no members, visible only inside this assembly.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    internal class CasseResponseActionKind
    {
    }
}
