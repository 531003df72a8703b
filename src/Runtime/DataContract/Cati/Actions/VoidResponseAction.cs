/*
 * Abstract base for void-response CATI management actions in the base Cati namespace. It holds
 * MainInstrumentId and ServerPark for every subclass, while each subclass fixes Kind.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

// ReSharper disable BuiltInTypeReferenceStyle

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    [KnownType(typeof(CreateDaybatchAction))]
    [KnownType(typeof(SetCatiSpecificationAction))]
    public abstract class VoidResponseAction : ICatiManagementAction, IVoidResponseAction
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
        /// Kind is not a DataMember; each subclass returns its own constant.
        /// </summary>
        public abstract VoidResponseActionKind Kind { get; }
    }
}
