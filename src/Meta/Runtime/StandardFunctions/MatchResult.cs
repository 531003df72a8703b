/*
 * Internal three-way result of a match: no match, a match after conversion, or an exact match.
 */
namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    internal enum MatchResult
    {
        None,
        Convertible,
        Exact
    }
}
