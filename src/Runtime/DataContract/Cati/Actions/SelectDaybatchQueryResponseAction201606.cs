/*
 * Query-response action under the 201606 namespace whose Kind is fixed at SelectDaybatchQuery and
 * whose only payload is a QuerySettings object.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SelectDaybatchQueryResponseAction201606 : QueryResponseAction201606
    {
        #region Overrides of QueryResponseAction

        public override QueryResponseActionKind Kind
        {
            get { return QueryResponseActionKind.SelectDaybatchQuery; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so Settings stays null when the sender omits it.
        /// </summary>
        [DataMember]
        public QuerySettings Settings { get; set; }
    }
}
