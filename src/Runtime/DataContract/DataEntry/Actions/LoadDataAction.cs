/*
 * Data contracts for a load-data request carrying a DataKey and a DataFormat, in three versions
 * built on different response bases. The 2013March class uses VoidResponseAction with a serialized
 * enum ActionType. The 2013September class uses DataResponseAction2, and the 201606 class uses
 * VoidResponseLockAction201606 and adds a LockTimeout.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class LoadDataAction
        : VoidResponseAction,
            ILoadDataAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType ActionType
        {
            get
            {
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.LoadData;
            }
            // The empty setter drops the deserialized value, so ActionType always reads LoadData.
            set { }
        }

        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013September)]
    public class LoadDataAction2 : DataResponseAction2, ILoadDataAction
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class LoadDataAction201606 : VoidResponseLockAction201606, ILoadDataAction, IHasLockTimeout
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        /// <summary>
        /// LockTimeout is a plain int with no range check here, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        [DataMember]
        public int LockTimeout { get; set; }
    }
}
