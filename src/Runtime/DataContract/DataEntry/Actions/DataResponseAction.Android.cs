namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// KnownType lets the serializer accept a LoadDataAction where a DataResponseAction is
    /// declared; a derived type not listed here fails to deserialize.
    /// </summary>
    [KnownType(typeof(LoadDataAction))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public abstract class DataResponseAction : BaseAction
    {
    }

    /// <summary>
    /// This class has no DataContract or DataMember attributes, so its State and LockID are not
    /// marked for serialization.
    /// </summary>
    public abstract class DataResponseAction2 : IBaseAction, IHasLockID
    {
        public InterviewState State { get; set; }

        public string LockID { get; set; }
    }
}
