using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult
{
    /// <summary>
    /// The outcome of reading one resource element, with the reason when it failed.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ResourceResult
    {
        [DataMember]
        public ResultCode Result { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
