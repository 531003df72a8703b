/*
 * Query-response action with Kind SelectQuery. It derives from QueryResponseAction, is serialized
 * under the Cati201603 namespace, and carries one QuerySettings payload.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    public class SelectQueryAction : QueryResponseAction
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
