/*
 * Query-response action with Kind SelectQuery and one QuerySettings payload. Its base is
 * QueryResponseAction201606, while its DataContract attribute names the Cati201603 namespace.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    public class SelectQueryResponseAction201606 : QueryResponseAction201606
    {
        #region Overrides of QueryResponseAction

        public override QueryResponseActionKind Kind
        {
            get { return QueryResponseActionKind.SelectQuery; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so Settings is null when it is not sent.
        /// </summary>
        [DataMember]
        public QuerySettings Settings { get; set; }
    }
}
