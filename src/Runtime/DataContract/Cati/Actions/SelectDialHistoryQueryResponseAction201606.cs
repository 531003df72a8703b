/*
 * Query-response action under the 201606 namespace for the SelectDialHistoryQuery kind, carrying
 * QuerySettings plus an ActiveUsersOnly flag.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SelectDialHistoryQueryResponseAction201606 : QueryResponseAction201606
    {
        #region Overrides of QueryResponseAction

        public override QueryResponseActionKind Kind
        {
            get { return QueryResponseActionKind.SelectDialHistoryQuery; }
        }

        #endregion

        [DataMember]
        public QuerySettings Settings { get; set; }

        /// <summary>
        /// A plain bool, so a sender that omits the flag yields false, not an unset value.
        /// </summary>
        [DataMember]
        public bool ActiveUsersOnly { get; set; }
    }
}
