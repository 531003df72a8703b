using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

namespace PritaNor.Blaise.Runtime.Data.IServiceContract
{
    /// <summary>
    /// The data service, current version (2016/06): queries with their settings, void
    /// responses and data reads of the 201606 actions.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/data/2016/06", Name = "IDataService")]
    public interface IDataService : IDataServiceNovember2015
    {
        [OperationContract(Name = "VoidResponseAction201606")] // the name Data.ClientProxy's channel invokes
        VoidResponse2 ExecuteVoidResponseAction201606(VoidResponseAction201606 action);

        [OperationContract]
        QueryResponse2 ExecuteQueryAction201606(QuerySettingsResponseAction201606 action);

        [OperationContract]
        DataResponse2 ExecuteReadDataAction201606(ReadDataAction201606 action);
    }

    /// <summary>
    /// November 2015: queries with QueryResponseAction2, and saving data in a mode.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/data/2015/11", Name = "IDataService")]
    public interface IDataServiceNovember2015 : IDataServiceSeptember2014
    {
        [OperationContract]
        QueryResponse2 ExecuteQueryAction2(QueryResponseAction2 action);

        [OperationContract]
        VoidResponse2 ExecuteModeAction(SaveDataAction3 action);
    }

    /// <summary>
    /// September 2014: data reads and locked void actions that answer with the second response
    /// forms, and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/data/2014/09", Name = "IDataService")]
    public interface IDataServiceSeptember2014 : IDataServiceDecember2013
    {
        [OperationContract]
        DataResponse2 ExecuteReadDataAction3(ReadDataAction2 action);

        [OperationContract]
        VoidResponse2 ExecuteVoidLockAction2(VoidResponseLockAction action);

        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    /// <summary>
    /// December 2013: data reads with ReadDataAction2, and void actions under a record lock.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/data/2013/12", Name = "IDataService")]
    public interface IDataServiceDecember2013 : IDataServiceMarch2013
    {
        [OperationContract]
        DataResponse ExecuteReadDataAction2(ReadDataAction2 action);

        [OperationContract]
        VoidResponse ExecuteVoidLockAction(VoidResponseLockAction action);
    }

    /// <summary>
    /// March 2013: void, data, data records, query and streamed query actions.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/data/2013/03", Name = "IDataService")]
    public interface IDataServiceMarch2013
    {
        [OperationContract]
        VoidResponse ExecuteAction(VoidResponseAction action);

        [OperationContract]
        DataResponse ExecuteDataAction(DataResponseAction action);

        [OperationContract]
        DataRecordsResponse ExecuteDataRecordsAction(DataRecordsResponseAction action);

        [OperationContract]
        QueryResponse ExecuteQueryAction(QueryResponseAction action);

        [OperationContract]
        QueryStreamResponse ExecuteStreamQueryAction(QueryResponseAction action);
    }
}
