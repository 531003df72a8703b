/*
 * Query kinds for IQueryResponseAction, numbered by position, so inserting a member shifts the
 * integers of every later member.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    public enum QueryResponseActionKind
    {
        SelectQuery,
        SelectDaybatchQuery,
        SelectCaseInfoQuery,
        SelectDaybatchMetaQuery,
        SelectDialHistoryQuery,
        SelectEventsQuery
    }
}
