using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    [DataContract(Namespace = "http://www.survey-suite.example/common/2013/03")]
    public enum ResultCode
    {
        [EnumMember]
        Succeeded = 0,
        [EnumMember]
        Failed = 1
    }
}
