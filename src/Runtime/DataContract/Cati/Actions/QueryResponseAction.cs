namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Version-3 root for query requests; only SelectQueryAction is resolvable under it.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(SelectQueryAction))]
    public abstract class QueryResponseAction : ICatiManagementAction, ICatiAction, IQueryResponseAction
    {
        /// <summary>
        /// Computed per subtype and never serialized.
        /// </summary>
        public abstract QueryResponseActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park. Optional. If omitted, selected server park will be used.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }

    /// <summary>
    /// Sits in the version-3 namespace despite its version-4 name; its subtypes must stay listed
    /// here to deserialize.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(SelectDaybatchMetaQueryResponseAction201606))]
    [KnownType(typeof(SelectCaseInfoQueryResponseAction201606))]
    [KnownType(typeof(SelectQueryResponseAction201606))]
    [KnownType(typeof(SelectDialHistoryQueryResponseAction201606))]
    [KnownType(typeof(SelectEventsQueryResponseAction201606))]
    [KnownType(typeof(SelectDaybatchQueryResponseAction201606))]
    public abstract class QueryResponseAction201606 : ICatiManagementAction, ICatiAction, IQueryResponseAction
    {
        /// <summary>
        /// Fixed by each subtype.
        /// </summary>
        public abstract QueryResponseActionKind Kind { get; }

        /// <summary>
        /// The unique identifier for the instrument.
        /// </summary>
        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// The server park from which to access the instrument. Optional, empty will result in the current active serve park being used.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }
}
