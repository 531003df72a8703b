/*
 * Enumerates kinds of change to a resource file, with NotSpecified as fallback.
 */
namespace PritaNor.Blaise.Layout.Resource
{
    public enum ResourceFileChangeType
    {
        Created,
        Deleted,
        Changed,
        Renamed,
        ReferenceChanged,
        NotSpecified
    }
}
