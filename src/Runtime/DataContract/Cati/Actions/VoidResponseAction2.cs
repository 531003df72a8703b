/*
 * Abstract base for void-response CATI management actions under the 201603 namespace. It has the
 * same serialized MainInstrumentId and ServerPark members and abstract Kind as VoidResponseAction.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    [KnownType(typeof(AddDaybatchRecordAction))]
    [KnownType(typeof(CreateDaybatchAction))]
    [KnownType(typeof(SetCatiSpecificationAction2))]
    [KnownType(typeof(SetFormStatusAction))]
    public abstract class VoidResponseAction2 : ICatiManagementAction, IVoidResponseAction
    {
        #region Implementation of ICatiAction

        [DataMember]
        public Guid MainInstrumentId { get; set; }

        #endregion

        #region Implementation of ICatiManagementAction

        [DataMember]
        public String ServerPark { get; set; }

        #endregion

        public abstract VoidResponseActionKind Kind { get; }
    }
}
