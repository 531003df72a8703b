/*
 * Internal two-value enumeration of checksum kinds: RoutePath and StrictDataStorage.
 */
namespace PritaNor.Blaise.Meta.Model
{
    internal enum ChecksumKind
    {
        RoutePath = 0,
        StrictDataStorage = 1
    }
}
