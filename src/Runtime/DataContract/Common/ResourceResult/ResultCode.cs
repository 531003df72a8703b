using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum ResultCode
    {
        [EnumMember]
        Success = 0,
        [EnumMember]
        Error = 1,
        // Other names the resource services and their users give the same outcome.
        OK = Success, Successful = Success,
    }
}
