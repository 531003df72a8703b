/*
 * Kinds of stream request, which select the daybatch table or the events table.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    public enum StreamResponseActionKind
    {
        GetDaybatchTable,
        GetEventsTable,
    }
}
