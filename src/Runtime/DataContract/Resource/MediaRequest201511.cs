using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// A media request that may name the resource file to read; empty or null means the system
    /// default file.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2015/11")]
    public class MediaRequest201511 : MediaRequest
    {
        [DataMember]
        public string FileName { get; set; }
    }
}
