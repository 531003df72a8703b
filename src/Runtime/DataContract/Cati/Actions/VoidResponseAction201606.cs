/*
 * Abstract serializable base for void-response actions, where each subclass supplies its own Kind
 * and the base serializes the instrument Guid, server park and actor.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// KnownType lists the concrete subclasses so the DataContractSerializer can deserialize them
    /// through this base type, and a subclass left off this list fails to deserialize.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/cati/2016/06")]
    [KnownType(typeof(AddDaybatchRecordAction201606))]
    [KnownType(typeof(SetCatiSpecificationAction201606))]
    [KnownType(typeof(SetFormStatusAction201606))]
    [KnownType(typeof(RemoveFromDaybatchAction201606))]
    [KnownType(typeof(CreateDaybatchAction201606))]
    [KnownType(typeof(SetDialedNumberAction201606))]
    [KnownType(typeof(UpdateDaybatchEntryAction))]

    public abstract class VoidResponseAction201606 : ICatiManagementAction, IVoidResponseAction, IHasActor
    {
        /// <summary>
        /// Kind has no DataMember, so it is not serialized and each subclass must compute it
        /// itself.
        /// </summary>
        public abstract VoidResponseActionKind Kind { get; }

        [DataMember]
        public Guid MainInstrumentId { get; set; }

        [DataMember]
        public string ServerPark { get; set; }

        [DataMember]
        public string Actor { get; set; }
    }
}
