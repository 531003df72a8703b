/*
 * Three abstract request bases, one for each contract namespace: unversioned, version 3 and
 * version 4. Each base is written for DataContractSerializer and carries the instrument id and
 * server park for its subtypes. Each base names its concrete subtypes with KnownType, so a subtype
 * can travel where the base type is declared. Kind is left to each subtype.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// The serializer can read or write a subtype in place of this base only if it is listed here.
    /// A new subtype that is not added fails with a serialization error.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespace)]
    [KnownType(typeof(SelectFormAction))]
    [KnownType(typeof(SurveyCompletedAction))]
    public abstract class ActionResponseAction : IActionResponseAction
    {
        /// <summary>
        /// Kind has no DataMember, so it is never sent. After deserialization the receiver gets it
        /// from the concrete type alone.
        /// </summary>
        public abstract ActionResponseActionKind Kind { get; }

        /// <summary>
        /// This is Guid.Empty when it is not set or not present in the message.
        /// </summary>
        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }

    /// <summary>
    /// Same members as the unversioned base, but under the version-3 namespace. The namespace is
    /// part of the contract, so messages of one version do not bind to another version's types.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(SurveyCompletedAction201603))]
    [KnownType(typeof(SelectFormAction201603))]
    public abstract class ActionResponseAction201603 : IActionResponseAction
    {
        public abstract ActionResponseActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }

    /// <summary>
    /// The version-4 counterpart, with its own pair of known subtypes.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    [KnownType(typeof(SelectFormAction201606))]
    [KnownType(typeof(SurveyCompletedAction201606))]
    public abstract class ActionResponseAction201606 : IActionResponseAction
    {
        public abstract ActionResponseActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }
}
