/*
 * Abstract bases for data-response actions under two contract namespaces. The older one lets
 * LoadDataAction deserialize where the base is declared; the newer one serializes interview state
 * and a lock id.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    [KnownType(typeof(LoadDataAction))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public abstract class DataResponseAction : BaseAction
    {
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/09")]
    public abstract class DataResponseAction2 : IBaseAction, IHasLockID
    {
        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public string LockID { get; set; }
    }
}
