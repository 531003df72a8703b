/*
 * Abstract base for string-response CATI management actions under the 201603 namespace. It holds
 * MainInstrumentId and ServerPark, and subclasses fix Kind.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
// ReSharper disable BuiltInTypeReferenceStyle

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    [KnownType(typeof(GetTimeZonesAction))]
    public abstract class StringResponseAction : ICatiManagementAction, IStringResponseAction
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
        /// Kind is not serialized; the concrete subclass supplies it.
        /// </summary>
        public abstract StringResponseActionKind Kind { get; }
    }
}
