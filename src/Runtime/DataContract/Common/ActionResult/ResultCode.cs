using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    [DataContract(Namespace = "http://www.survey-suite.example/common/2013/03")]
    public enum ResultCode
    {
        [EnumMember]
        Succeeded = 0,
        [EnumMember]
        Failed = 1,
        // Other names the services use for the same two outcomes.
        Success = Succeeded, Ok = Succeeded, OK = Succeeded, REngine_NoError = Succeeded,
        Error = Failed, Failure = Failed, GenericFailure = Failed,
        // Failures that callers tell apart; they travel as their own members.
        [EnumMember] SystemError = 2, [EnumMember] SystemErrorMessage = 3, [EnumMember] General = 4,
        [EnumMember] Exception = 5, [EnumMember] Unexpected = 6, [EnumMember] UniqueKeyError = 7,
        [EnumMember] Contention = 8, [EnumMember] DataSetKeysInaccessible = 9, [EnumMember] Warning = 10
    }
}
