/*
 * Defines the 2015/06 validate action and the 2016/06 key-value action, both standalone classes
 * that carry their own State instead of deriving from BaseAction. ValidateRecordAction3 is known
 * to the serializer through its abstract base. KeyValueResponseAction201606 serves two kinds with
 * one class: its ActionType is a serialized property set by the sender, unlike the computed kinds
 * of the other actions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// An action answered with the validated fields of the record (2015/06).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    [KnownType(typeof(ValidateRecordAction3))]
    public abstract class ValidatedFieldsResponseAction3 : IValidatedFieldsResponseAction
    {
        /// <summary>
        /// Declared on the base so that its subclasses carry the rules state IBaseAction requires.
        /// </summary>
        [DataMember]
        public RulesState State { get; set; }
    }

    /// <summary>
    /// ValidateRecordAction2 that may also open a session whose interview has finished.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class ValidateRecordAction3 : ValidatedFieldsResponseAction3, IValidateRecordAction2, IHasAllowFinishedSession
    {
        [DataMember]
        public IEnumerable<BasicFieldDefinition> FieldDefinitions { get; set; }

        [DataMember]
        public bool IncludeChecks { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        [DataMember]
        public IEnumerable<RouteItemFilter> BlockFieldFilter { get; set; }

        [DataMember]
        public IEnumerable<RouteItemFilter> GroupFilter { get; set; }

        [DataMember]
        public bool AllowFinishedSession { get; set; }
    }

    /// <summary>
    /// Asks the primary key value of the record (GetPrimaryKeyValue) or starts a rules session
    /// from key values (StartSession); ActionType tells which (2016/06).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/06")]
    public class KeyValueResponseAction201606 : IKeyValueResponseAction, IGetPrimaryKeyValueAction, IStartSessionAction,
        IHasTryObtainSession, IHasAllowFinishedSession, InstrumentPageDefinition.IHasActiveMode
    {
        [DataMember]
        public RulesState State { get; set; }

        /// <summary>
        /// Read from the message rather than fixed by the class; it tells whether the Fields or the
        /// KeyValues members apply.
        /// </summary>
        [DataMember]
        public ActionType ActionType { get; set; }

        [DataMember]
        public string ActiveMode { get; set; }

        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        [DataMember]
        public IEnumerable<string> KeyValues { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> RawFields { get; set; }

        /// <summary>
        /// Backs GetOverWriteSessiondata, the method IStartSessionAction asks for instead of a
        /// property.
        /// </summary>
        [DataMember]
        public bool OverWriteSessionData { get; set; }

        [DataMember]
        public bool TryObtainSession { get; set; }

        [DataMember]
        public bool AllowFinishedSession { get; set; }

        /// <summary>
        /// Returns OverWriteSessionData unchanged; note the lower-case d in the interface's method
        /// name.
        /// </summary>
        public bool GetOverWriteSessiondata()
        {
            return OverWriteSessionData;
        }
    }
}
