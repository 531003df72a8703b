/*
 * Unversioned request for the daybatch table, answered as a stream response. It adds only the
 * fixed GetDaybatchTable kind to its base.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class GetDaybatchTableAction : StreamResponseAction
    {
        public override StreamResponseActionKind Kind
        {
            get
            {
                return StreamResponseActionKind.GetDaybatchTable;
            }
        }
    }
}
