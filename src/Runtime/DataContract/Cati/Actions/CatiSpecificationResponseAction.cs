namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Base-namespace root for specification requests; the subtype fixes the kind.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespace)]
    [KnownType(typeof(GetCatiSpecificationAction))]
    public abstract class CatiSpecificationResponseAction : ICatiSpecificationResponseAction
    {
        public abstract CatiSpecificationActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park. Optional. If omitted, selected server park will be used.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }

    /// <summary>
    /// Version-3 counterpart; kept apart so each namespace resolves only its own subtype.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(GetCatiSpecificationAction201603))]
    public abstract class CatiSpecificationResponseAction201603 : ICatiSpecificationResponseAction
    {
        /// <summary>
        /// Not a data member; the concrete type implies it.
        /// </summary>
        public abstract CatiSpecificationActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park. Optional. If omitted, selected server park will be used.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }
}
