using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One medium read from the resource database, or the error met reading it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class MediaResourceElement
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public MediumType MediumType { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public ResourceResult Result { get; set; }
    }
}
