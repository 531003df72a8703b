/*
 * Abstract version-3 base for form-details requests, carrying the instrument id and server park.
 * GetDefaultFormDetailsAction is its only listed known subtype.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Any new concrete subtype needs its own KnownType entry here to pass through the serializer
    /// as this base.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(GetDefaultFormDetailsAction))]
    public abstract class FormDetailsResponseAction : IFormDetailsResponseAction
    {
        /// <summary>
        /// Not serialized, so each subtype's class decides it.
        /// </summary>
        public abstract FormDetailsResponseActionKind Kind { get; }

        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// Name of server park.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }
    }
}
