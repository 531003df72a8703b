using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// A rules action of the first versions; its class tells its kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    [KnownType(typeof(RouteAction))]
    [KnownType(typeof(FirstFieldOnRouteAction))]
    [KnownType(typeof(SelectRecordAction))]
    [KnownType(typeof(DeleteInstrumentSessionsAction))]
    [KnownType(typeof(ValidateRecordAction2))]
    [KnownType(typeof(GoToFieldAction3))]
    [KnownType(typeof(PreviousFieldOnRouteAction3))]
    [KnownType(typeof(LastFieldOnRouteAction3))]
    [KnownType(typeof(GetPrimaryKeyValueAction3))]
    [KnownType(typeof(VoidResponseAction2))]
    [KnownType(typeof(EndSessionAction2))]
    [KnownType(typeof(CloseSessionAction2))]
    public abstract class BaseAction : IBaseAction
    {
        [DataMember]
        public RulesState State { get; set; }

        public abstract ActionType ActionType { get; }
    }

    /// <summary>
    /// A move on the route with the answers, suppressed checks and record the client holds.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public abstract class RouteAction : BaseAction, IRouteAction
    {
        [DataMember]
        public FieldDataExCollection Fields { get; set; }

        [DataMember]
        public IEnumerable<string> SuppressedChecks { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> RawFields { get; set; }

        [DataMember]
        public FormStatus FormStatus { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class FirstFieldOnRouteAction : RouteAction, IFirstFieldOnRouteAction
    {
        public override ActionType ActionType => ActionType.FirstFieldOnRoute;
    }

    /// <summary>
    /// Selects the record of the lookup of a field, searched with the given answers.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class SelectRecordAction : BaseAction
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        public override ActionType ActionType => ActionType.SelectRecord;
    }

    /// <summary>
    /// Removes all stored rules sessions of the instrument.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class DeleteInstrumentSessionsAction : BaseAction, IDeleteInstrumentSessionsAction
    {
        public override ActionType ActionType => ActionType.DeleteInstrumentSessions;
    }

    /// <summary>
    /// ValidateRecordAction with route item filters that can ask IsAllowed.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class ValidateRecordAction2 : BaseAction, IValidateRecordAction2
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

        public override ActionType ActionType => ActionType.ValidateRecord;
    }

    /// <summary>
    /// Asks the primary key value of the record from the given answers.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class GetPrimaryKeyValueAction3 : BaseAction, IKeyValueResponseAction, IGetPrimaryKeyValueAction
    {
        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        public override ActionType ActionType => ActionType.GetPrimaryKeyValue;
    }

    /// <summary>
    /// An action answered with no more than its result; it may keep the session in the cache.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public abstract class VoidResponseAction2 : BaseAction, IHasKeepInCache
    {
        [DataMember]
        public bool KeepInCache { get; set; }
    }

    /// <summary>
    /// Ends the rules session and deletes what it stored.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class EndSessionAction2 : VoidResponseAction2, IEndSessionAction
    {
        public override ActionType ActionType => ActionType.EndSession;
    }

    /// <summary>
    /// Closes the rules session and keeps what it stored.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class CloseSessionAction2 : VoidResponseAction2, ICloseSessionAction
    {
        public override ActionType ActionType => ActionType.CloseSession;
    }
}
