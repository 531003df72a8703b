/*
 * Unversioned request for the events table, answered as a stream response. It has a fixed
 * GetEventsTable kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class GetEventsTableAction : StreamResponseAction
    {
        public override StreamResponseActionKind Kind
        {
            get
            {
                return StreamResponseActionKind.GetEventsTable;
            }
        }

        public int? MaxResults { get; set; }
    }
}
