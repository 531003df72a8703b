/*
 * Abstract base for stream-response CATI management actions. It holds the serialized
 * MainInstrumentId and ServerPark, and each subclass fixes Kind.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
// ReSharper disable BuiltInTypeReferenceStyle

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    [KnownType(typeof(GetCatiSpecificationAction))]
    [KnownType(typeof(GetDaybatchTableAction))]
    [KnownType(typeof(GetEventsTableAction))]
    public abstract class StreamResponseAction : ICatiManagementAction, IStreamResponseAction
    {
        #region Implementation of ICatiAction

        [DataMember]
        public Guid MainInstrumentId { get; set; }

        #endregion

        #region Implementation of ICatiManagementAction

        [DataMember]
        public String ServerPark { get; set; }

        #endregion

        /// <summary>
        /// Kind has no DataMember, so it is not sent; after deserialization it comes from the
        /// concrete subclass.
        /// </summary>
        public abstract StreamResponseActionKind Kind { get; }
    }
}
