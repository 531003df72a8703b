using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// A request to the rules service; the state names the instrument and the rules session.
    /// </summary>
    public interface IBaseAction
    {
        RulesState State { get; set; }
    }

    /// <summary>
    /// An action that tells its kind as ActionType2 (the 2016/03 actions).
    /// </summary>
    public interface IHasActionType2
    {
        ActionType2 ActionType { get; }
    }

    /// <summary>
    /// A move on the route: the answers of the page, the checks suppressed there and the record
    /// as the client holds it.
    /// </summary>
    public interface IRouteAction : IBaseAction
    {
        FieldDataExCollection Fields { get; set; }
        IEnumerable<string> SuppressedChecks { get; set; }
        IEnumerable<UntypedFieldData> RawFields { get; set; }
        FormStatus FormStatus { get; set; }
        byte[] CompressedData { get; set; }
    }

    public interface INextFieldOnRouteAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
    }

    public interface IPreviousFieldOnRouteAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
    }

    public interface IFirstFieldOnRouteAction : IRouteAction
    {
    }

    public interface ILastFieldOnRouteAction : IRouteAction
    {
    }

    public interface IGoToFieldAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
        string TargetFieldName { get; set; }
    }

    public interface ISuppressSignalAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
        string CheckName { get; set; }
    }

    public interface IGotoGroupChildAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
        string GroupName { get; set; }
    }

    public interface IGotoBlockFieldChildAction : IRouteAction
    {
        string CurrentFieldName { get; set; }
        string BlockFieldName { get; set; }
    }

    /// <summary>
    /// A last-field move that may leave the parallel it starts in.
    /// </summary>
    public interface IHasAllowLeaveParallel
    {
        bool AllowLeaveParallel { get; set; }
    }

    /// <summary>
    /// An action that may open a session whose interview has finished.
    /// </summary>
    public interface IHasAllowFinishedSession
    {
        bool AllowFinishedSession { get; set; }
    }

    /// <summary>
    /// A start that may leave out the session data; without it the data is always obtained.
    /// </summary>
    public interface IHasTryObtainSession
    {
        bool TryObtainSession { get; set; }
    }

    /// <summary>
    /// An end or close that may keep the session in the service's cache.
    /// </summary>
    public interface IHasKeepInCache
    {
        bool KeepInCache { get; set; }
    }

    /// <summary>
    /// An action answered with the primary key value of the record (GetPrimaryKeyValue or
    /// StartSession).
    /// </summary>
    public interface IKeyValueResponseAction : IBaseAction
    {
        ActionType ActionType { get; }
    }

    public interface IGetPrimaryKeyValueAction : IBaseAction
    {
        IEnumerable<FieldData> Fields { get; set; }
    }

    public interface IStartSessionAction : IBaseAction
    {
        IEnumerable<string> KeyValues { get; set; }
        IEnumerable<UntypedFieldData> RawFields { get; set; }
        bool GetOverWriteSessiondata();
    }

    /// <summary>
    /// An action answered with the validated fields of the record.
    /// </summary>
    public interface IValidatedFieldsResponseAction : IBaseAction
    {
    }

    public interface IValidateRecordAction : IValidatedFieldsResponseAction
    {
        IEnumerable<BasicFieldDefinition> FieldDefinitions { get; set; }
        bool IncludeChecks { get; set; }
        DataFormat DataFormat { get; set; }
    }

    /// <summary>
    /// The block fields and groups whose route state is asked for, by name.
    /// </summary>
    public interface IHasRouteItemNames
    {
        IEnumerable<string> BlockFieldNames { get; set; }
        IEnumerable<string> GroupNames { get; set; }
    }

    /// <summary>
    /// The block fields and groups whose route state is asked for, each with whether its
    /// IsAllowed is wanted.
    /// </summary>
    public interface IHasRouteItemFilters
    {
        IEnumerable<RouteItemFilter> BlockFieldFilter { get; set; }
        IEnumerable<RouteItemFilter> GroupFilter { get; set; }
    }

    public interface IValidateRecordAction2 : IValidateRecordAction, IHasRouteItemFilters
    {
    }

    public interface IEndSessionAction : IBaseAction
    {
    }

    public interface ICloseSessionAction : IBaseAction
    {
    }

    public interface IDeleteInstrumentSessionsAction : IBaseAction
    {
    }
}
