using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;

namespace PritaNor.Blaise.Runtime.Rules.IServiceContract
{
    /// <summary>
    /// The rules service, current version (2016/06): key values of the 201606 key value actions
    /// and the validated fields with the active mode.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/rules/2016/06", Name = "IRulesService")]
    public interface IRulesService : IRulesServiceMarch2016
    {
        [OperationContract]
        KeyValueResponse201603 ExecuteKeyValueAction201606(KeyValueResponseAction201606 action);

        [OperationContract]
        ValidatedFieldsResponse201606 GetValidatedFields201606(ValidatedFieldsResponseAction3 action);
    }

    /// <summary>
    /// March 2016: route moves and primary key values answered with the second response forms.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/rules/2016/03", Name = "IRulesService")]
    public interface IRulesServiceMarch2016 : IRulesServiceJune2015
    {
        [OperationContract]
        FieldNameResponse201603 ExecuteRouteAction201603(RouteAction201603 action);

        [OperationContract]
        KeyValueResponse201603 ExecuteKeyValueAction201603(GetPrimaryKeyValueAction3 action);
    }

    /// <summary>
    /// June 2015: route moves that may reach a finished session, void actions that keep the
    /// session in the cache, and validated fields with role text fills.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/rules/2015/06", Name = "IRulesService")]
    public interface IRulesServiceJune2015 : IRulesServiceMarch2014
    {
        [OperationContract]
        FieldNameResponse ExecuteRouteAction3(RouteAction3 action);

        [OperationContract]
        VoidResponse ExecuteAction2(VoidResponseAction2 action);

        [OperationContract]
        ValidatedFieldsResponse3 GetValidatedFields4(ValidateRecordAction3 action);
    }

    /// <summary>
    /// March 2014: validated fields of a record validated with ValidateRecordAction2.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/rules/2014/03", Name = "IRulesService")]
    public interface IRulesServiceMarch2014 : IRulesServiceMarch2013
    {
        [OperationContract]
        ValidatedFieldsResponse3 GetValidatedFields3(ValidateRecordAction2 action);
    }

    /// <summary>
    /// March 2013: actions answered with no more than their result.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/rules/2013/03", Name = "IRulesService")]
    public interface IRulesServiceMarch2013
    {
        [OperationContract]
        VoidResponse ExecuteAction(BaseAction action);
    }
}
