/*
 * Kinds of string request, where GetTimeZones is the only value.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    public enum StringResponseActionKind
    {
        GetTimeZones,
    }
}
