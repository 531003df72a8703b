using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces
{
    /// <summary>
    /// What every rules response holds: its result and the rules state after the action.
    /// </summary>
    public interface IRulesServiceResponse : IHasGetResult
    {
        RulesState RulesState { get; set; }
    }

    /// <summary>
    /// The answer to GetPrimaryKeyValue and StartSession.
    /// </summary>
    public interface IKeyValueResponse : IRulesServiceResponse
    {
        string KeyValue { get; set; }
        IEnumerable<FieldData> DataFields { get; set; }
        bool SessionDataObtained { get; set; }
        string ActiveFieldName { get; set; }
    }

    /// <summary>
    /// The answer to ValidateRecord: the record, its checks and how far it is validated.
    /// </summary>
    public interface IValidatedFieldsResponse : IRulesServiceResponse
    {
        byte[] CompressedData { get; set; }
        ValidationStatus ValidationStatus { get; set; }
        List<CheckData> Checks { get; set; }
    }

    public interface IHasValidatedFields2
    {
        List<ValidatedField2> ValidatedFields { get; set; }
    }

    public interface IHasTextFills2
    {
        IEnumerable<RoleTextFills> TextFills { get; set; }
    }

    public interface IHasParallels2
    {
        List<ValidatedParallel2> Parallels { get; set; }
    }

    public interface IHasValidatedRouteItems
    {
        List<ValidatedRouteItem> BlockFields { get; set; }
        List<ValidatedRouteItem> Groups { get; set; }
    }

    public interface IHasValidatedRouteItems2
    {
        List<ValidatedRouteItem2> BlockFields { get; set; }
        List<ValidatedRouteItem2> Groups { get; set; }
    }

    /// <summary>
    /// An item whose texts hold fills, per text role.
    /// </summary>
    public interface IHasRoleTextFills
    {
        IEnumerable<RoleTextFills> Fills { get; }
    }

    /// <summary>
    /// A field as the rules engine validated it: its answer, route state, edit mode, fills and
    /// property answers.
    /// </summary>
    public interface IValidatedField : IHasRoleTextFills, IHasGetLookupInformation
    {
        BasicFieldDefinition FieldDefinition { get; set; }
        new IEnumerable<RoleTextFills> Fills { get; set; }
        RouteStatus RouteStatus { get; set; }
        EditMode EditMode { get; set; }
        BaseAnswerValue Answer { get; set; }
        IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }
    }

    /// <summary>
    /// A validated field with the fills of its category texts per role and its errors.
    /// </summary>
    public interface IValidatedField2 : IValidatedField
    {
        IEnumerable<CategoryRoleTextFills> CategoryFills { get; set; }
        IEnumerable<ValidationError2> Errors { get; set; }
    }
}
